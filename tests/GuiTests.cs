using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SprotoType;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GuiTests
    {
        public GuiTests()
        {
            EngineHost.Reset();
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
        }

        private static GameGui Gui { get { return GameApp.GameGui; } }
        private static NGController Guide { get { return GameApp.msInstance.GetNGController(); } }

        // The scene, the config data and the server stand-in's town, loaded as the town message would.
        private static Town LoadTown()
        {
            GameScene.Load();
            EngineHost.Frames(2);
            PlainPanels("Arrows", "BuildFunction", "BuildOKorNo");
            GameApp.msInstance.InitTemplateConfig();
            using (GameServer server = new GameServer(0))
            {
                GameApp.GameWorld.LoadPlayerTown(server.BuildTown());
            }
            Assert.True(EngineHost.RunUntil(() => GameApp.GameWorld.PlayerTown.mIsInitOver, 100));
            LocalSaved.Instance.LNG = 0;
            LocalSaved.Instance.NG = 0;
            LocalSaved.Instance.MagicRoomClick = 0;
            LocalSaved.Instance.LaboratoryClick = 0;
            LocalSaved.Instance.GuidePve = 0;
            return GameApp.GameWorld.PlayerTown;
        }

        private static GameObject Child(string parentPath, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = GameObject.Find("UI Root").transform.Find(parentPath);
            return go;
        }

        // Builds the objects along a path under UI Root that do not exist yet.
        private static GameObject Nested(string path)
        {
            Transform parent = GameObject.Find("UI Root").transform;
            foreach (string name in path.Split('/'))
            {
                Transform next = parent.Find(name);
                if (next == null)
                {
                    next = new GameObject(name).transform;
                    next.parent = parent;
                }
                parent = next;
            }
            return parent.gameObject;
        }

        // Panels that GameGui opens but whose controller class the game does not have yet.
        private static void PlainPanels(params string[] names)
        {
            foreach (string name in names)
            {
                GameObject panel = Child("UIPanel", name);
                panel.SetActive(false);
                panel.AddComponent<PlainPanel>();
            }
        }

        private class PlainPanel : GuiController
        {
            public override void BeforeShow() { GameApp.GameGui.OpenedUI(gameObject); }
            public override void BeforeHidden() { GameApp.GameGui.ClosedUI(gameObject); }
        }

        private static void Drag(Vector3 from, Vector3 to)
        {
            Input.SetMouse(from, 0, true);
            Input.SetMouseButton(0, true);
            EngineHost.Frame();
            Input.SetMouse(to);
            EngineHost.Frame();
            Input.SetMouseButton(0, false);
            Input.SetMouse(to, 0, false);
            EngineHost.Frame();
        }

        private static Dictionary<int, NG.LoadNode> LoadNodes()
        {
            return (Dictionary<int, NG.LoadNode>)typeof(NGController).GetField("mLoadNodes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Guide);
        }

        [Fact]
        public void PanelOpensClosesAndReopensAndTheLastOpenIsActive()
        {
            GameScene.Load();
            EngineHost.Frames(2);

            GameObject first = Gui.OpenUI(EUiPanel.Event);
            XTable attr = new XTable();
            attr["Type"] = (int)WindowOneButtonController.Type.ErrorNeedStart;
            Gui.OpenUI(EUiPanel.WindowOneButton, attr);
            EngineHost.Frame();
            Assert.True(first.activeSelf);
            Assert.Equal(EUiPanel.WindowOneButton, Gui.ActiveUIPanel);

            Gui.CloseUI(EUiPanel.WindowOneButton);
            Assert.False(Gui.IsOpenUi(EUiPanel.WindowOneButton));
            Assert.Equal(EUiPanel.Event, Gui.ActiveUIPanel);

            Gui.OpenUI(EUiPanel.WindowOneButton, attr);
            Assert.True(Gui.IsOpenUi(EUiPanel.WindowOneButton));
            Assert.Equal(EUiPanel.WindowOneButton, Gui.ActiveUIPanel);
            Assert.Same(attr, Gui.GetUI(EUiPanel.WindowOneButton).Attribute);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void ServerErrorNoticeOpensItsWindow()
        {
            GameScene.Load();
            EngineHost.Frames(2);

            PlainPanels("ServersInfo", "NetIsNotGood");
            Gui.OnSC_MessageError(new OopsNotify.request { otype = 1001 });
            Assert.True(Gui.IsOpenUi(EUiPanel.WindowOneButton));
            Assert.Equal((int)WindowOneButtonController.Type.ChangeOccupation, Gui.GetUI(EUiPanel.WindowOneButton).Attribute.Int("Type"));

            Gui.OnSC_MessageError(new OopsNotify.request { otype = 1002, code = "E7" });
            Assert.True(Gui.GetUI(EUiPanel.ServersInfo).IsOpen);
            Assert.Equal("E7", Gui.GetUI(EUiPanel.ServersInfo).Attribute["OopsCode"]);

            Gui.OnSC_MessageError(new OopsNotify.request { otype = 3 });
            Assert.Equal((int)WindowOneButtonController.Type.ErrorNeedStart, Gui.GetUI(EUiPanel.WindowOneButton).Attribute.Int("Type"));
            Assert.False(Gui.mIsShowNetErrorView);
        }

        [Fact]
        public void TipsShowOneAfterAnotherAndTheAlertClosesWhenDone()
        {
            GameScene.Load();
            EngineHost.Frames(2);
            Localization.Set("Tips_" + GuiSystem.ETipsType.GetRewards, "unused");

            Gui.AddTips(GuiSystem.ETipsType.GetRewards, "icon_gold", 250, "NGUI2");
            Gui.AddTips(GuiSystem.ETipsType.GetRewards, "icon_meat", 40);
            AlertController alert = Gui.Alert;
            Assert.True(alert.IsOpen);
            Assert.Equal("+250", alert.CurrentText);
            Assert.Equal("icon_gold", alert.TipsIcon.spriteName);
            Assert.Same(GameGui.NGUI2, alert.TipsIcon.atlas);
            Assert.Equal(1, alert.PendingCount);

            EngineHost.Frames(50);
            Assert.Equal("+40", alert.CurrentText);
            EngineHost.Frames(50);
            Assert.False(alert.IsOpen);
        }

        [Fact]
        public void SpriteTurnsGreyAndBackForEveryAtlasPair()
        {
            GameScene.Load();
            EngineHost.Frames(2);
            UIAtlas[] colour = { GameGui.NGUI, GameGui.NGUI2, GameGui.NGUI3, GameGui.NGUIFacility, GameGui.NGUIBig, GameGui.NGUIBig2, GameGui.NGUIBig3, GameGui.SkillIcon, GameGui.Googleplay, GameGui.NGUIHero };
            UIAtlas[] grey = { GameGui.NGUIGray, GameGui.NGUI2Gray, GameGui.NGUI3Gray, GameGui.NGUIFacilityGray, GameGui.NGUIBigGray, GameGui.NGUIBig2Gray, GameGui.NGUIBig3Gray, GameGui.SkillIconGray, GameGui.GoogleplayGray, GameGui.NGUIHeroGray };
            UISprite sprite = new GameObject("Icon").AddComponent<UISprite>();
            for (int i = 0; i < colour.Length; i++)
            {
                sprite.atlas = colour[i];
                GameGui.AtlasToGray(sprite);
                Assert.Same(grey[i], sprite.atlas);
                GameGui.AtlasBack(sprite);
                Assert.Same(colour[i], sprite.atlas);
            }
            sprite.atlas = GameGui.NGUIGuild;
            GameGui.AtlasToGray(sprite);
            Assert.Same(GameGui.NGUIGuild, sprite.atlas);
            Assert.Same(GameGui.NGUIHero, GameGui.GetAtlas(12));
            Assert.Same(GameGui.NGUI, GameGui.GetAtlas("NoSuchAtlas"));
        }

        [Fact]
        public void TownCameraPansAndZoomsWithinItsBounds()
        {
            Town town = LoadTown();
            Camera.main.orthographicSize = 52.5f;
            Camera.main.transform.position = new Vector3(100f, 100f, -700f);

            Drag(new Vector3(300f, 300f, 0f), new Vector3(100000f, 100000f, 0f));
            Assert.Equal(-40f, Camera.main.transform.position.x, 2);
            Assert.Equal(-20f, Camera.main.transform.position.y, 2);

            Drag(new Vector3(300f, 300f, 0f), new Vector3(-100000f, -100000f, 0f));
            Assert.Equal(town.ColumnsNumber * GridManager.Width + GridManager.Width + 20f, Camera.main.transform.position.x, 2);
            Assert.Equal(town.RowsNumber * GridManager.Height + 60f, Camera.main.transform.position.y, 2);

            Input.SetMouseScroll(new Vector2(0f, -100f));
            EngineHost.Frame();
            Assert.Equal(85f, Camera.main.orthographicSize);
            Input.SetMouseScroll(new Vector2(0f, 100f));
            EngineHost.Frame();
            Assert.Equal(25f, Camera.main.orthographicSize);
            Input.SetMouseScroll(Vector2.zero);
            EngineHost.Frame();
            Assert.Empty(EngineHost.Exceptions);
        }

        private static Facility Worker(Town town)
        {
            foreach (Facility f in town.Facilities.Values)
            {
                if (f.FacilityTemplate.BuildType == EBuildingType.Worker) { return f; }
            }
            return null;
        }

        private static Vector3 ScreenOf(int rows, int columns)
        {
            return Camera.main.WorldToScreenPoint(new Vector3(columns * GridManager.Width + 1f, rows * GridManager.Height + 1f, 0f));
        }

        // A press that starts on the chosen building drags it (the engine stand-in's rays hit nothing,
        // so the press is marked as on the building the way OnPressDown marks it).
        private static void DragChosen(Vector3 to)
        {
            Input.SetMouse(to + new Vector3(40f, 40f, 0f), 0, true);
            Input.SetMouseButton(0, true);
            EngineHost.Frame();
            Gui.MoveType = EMoveType.Facility;
            Input.SetMouse(to);
            EngineHost.Frame();
            Input.SetMouseButton(0, false);
            Input.SetMouse(to, 0, false);
            EngineHost.Frame();
        }

        [Fact]
        public void ChosenBuildingDragsToAFreePlaceAndIsRefusedOnAnother()
        {
            Town town = LoadTown();
            Facility worker = Worker(town);
            Facility palace = town.Palace;
            FacilityLocation free = null;
            for (int r = 0; r < town.RowsNumber && free == null; r++)
                for (int c = 0; c < town.ColumnsNumber && free == null; c++)
                    if (r != worker.LocationRows && town.IsCanMoveToNewLocation(worker, new FacilityLocation(r, c))) { free = new FacilityLocation(r, c); }
            Assert.NotNull(free);

            Gui.SetCholiseFacilityActive(worker);
            Assert.Same(worker, Gui.ChoisedFacility);
            Assert.True(Gui.GetUI(EUiPanel.Arrows).IsOpen);
            DragChosen(ScreenOf(free.Rows, free.Columns));
            Assert.True(Gui.IsCanMoveNow);
            Gui.OnSaveFacilityNewLocation();
            Assert.Equal(free.Rows, worker.LocationRows);
            Assert.Equal(free.Columns, worker.LocationColumns);
            Assert.Null(Gui.ChoisedFacility);

            Gui.SetCholiseFacilityActive(worker);
            DragChosen(ScreenOf(palace.LocationRows, palace.LocationColumns));
            Assert.False(Gui.IsCanMoveNow);
            Assert.Equal(palace.LocationRows, Gui.ChoisedLocation.Rows);
            Gui.OnSaveFacilityNewLocation();
            Assert.Equal(free.Rows, worker.LocationRows);
            Assert.Equal(free.Columns, worker.LocationColumns);
            Assert.False(Gui.GetUI(EUiPanel.Arrows).IsOpen);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void BuildModeDropsTheNewBuildingAndEditModeKeepsItsPlace()
        {
            Town town = LoadTown();
            Building added = town.AddBuilding(Worker(town).FacilityTemplate);
            Assert.NotNull(added);
            Gui.SetVirtualBuildingToChoiseFacility(added);
            Assert.True(Gui.IsBuild);
            Assert.True(Gui.GetUI(EUiPanel.BuildOKorNo).IsOpen);
            Gui.OnSaveFacilityNewLocation();
            Assert.False(Gui.IsBuild);
            Assert.Null(Gui.ChoisedFacility);
            Assert.False(Gui.GetUI(EUiPanel.BuildOKorNo).IsOpen);

            FormationController formation = (FormationController)Gui.GetUI(EUiPanel.Formation);
            formation.State = FormationController.EFormationState.Edit;
            Assert.True(Gui.IsEdit);
            Facility worker = Worker(town);
            int rows = worker.LocationRows;
            Gui.SetCholiseFacilityActive(worker);
            Gui.OnSaveFacilityNewLocation();
            Assert.Equal(rows, worker.LocationRows);
            Assert.Null(Gui.ChoisedFacility);
            formation.State = FormationController.EFormationState.Normal;
            Assert.False(Gui.IsEdit);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact(Skip = "The free-room hint prefab Effect/Prefabs/Latticegow2 loads as a blank placeholder without the Animator that ShowFreeRooms reads.")]
        public void TapOnEmptyGroundWithABuildingChosenShowsTheFreeRooms()
        {
            Town town = LoadTown();
            Gui.SetCholiseFacilityActive(Worker(town));
            Input.SetMouse(new Vector3(10f, 10f, 0f), 0, true);
            EngineHost.Frame();
            Input.SetMouse(new Vector3(10f, 10f, 0f), 0, false);
            EngineHost.Frame();
            Assert.Null(Gui.ChoisedFacility);
            Assert.Empty(EngineHost.Exceptions);
            Assert.NotNull(GameObject.Find("Latticegow2(Clone)") ?? GameObject.Find("Latticegow2"));
        }

        [Fact]
        public void UILocalizeShowsItsKeyTextWithTranslatedArguments()
        {
            Localization.Set("Hello_Key", "Hello {0} from {1}");
            Localization.Set("Town_Key", "the town");
            GameObject go = new GameObject("Label");
            UILabel label = go.AddComponent<UILabel>();
            label.text = "Hello_Key";
            UILocalize localize = go.AddComponent<UILocalize>();
            EngineHost.Frame();
            Assert.Equal("Hello {0} from {1}", label.text);

            localize.SetKey("Hello_Key", "Ann", "Town_Key");
            Assert.Equal("Hello Ann from the town", label.text);
            localize.SetKey("Missing_Key");
            Assert.Equal("Missing_Key", label.text);
            localize.SetKey("Hello_Key", "only one");
            Assert.Equal("Hello {0} from {1}", label.text);
        }

        [Fact]
        public void FollowMarkerHidesWhileTheCameraPansAndReturnsOverItsTarget()
        {
            LoadTown();
            GameObject marker = Child("UIPanel", "Marker");
            FollowTarget follow = marker.AddComponent<FollowTarget>();
            follow.mFollow = new GameObject("Icon");
            follow.mFollow.transform.parent = marker.transform;
            Transform target = new GameObject("Target").transform;
            target.position = new Vector3(50f, 40f, 0f);

            follow.StartFollowTarget(target);
            Vector3 expected = GameGui.GameUICamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(target.position));
            Assert.Equal(expected.x, marker.transform.position.x, 3);
            Assert.Equal(expected.y, marker.transform.position.y, 3);

            Input.SetMouse(new Vector3(300f, 300f, 0f), 0, true);
            Input.SetMouseButton(0, true);
            EngineHost.Frame();
            Input.SetMouse(new Vector3(330f, 300f, 0f));
            EngineHost.Frame();
            Assert.False(follow.mFollow.activeSelf);
            Input.SetMouseButton(0, false);
            Input.SetMouse(new Vector3(330f, 300f, 0f), 0, false);
            EngineHost.Frames(40);
            Assert.True(follow.mFollow.activeSelf);
            expected = GameGui.GameUICamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(target.position));
            Assert.Equal(expected.x, marker.transform.position.x, 3);
            Assert.Empty(EngineHost.Exceptions);
        }

        // A sequence of the guide's own steps: Save, hide (one path not in the scene), say, click,
        // move the camera; then a second node that shows again.
        private static NG.LoadNode Sequence(int loadId)
        {
            NG.LoadNode load = new NG.LoadNode { LoadId = loadId, LoadType = NG.LoadType.PalaceLevel, BuildingType = EBuildingType.Palace, BuldingLevel = 99 };
            NG.Node first = new NG.Node();
            first.Add(NG.NodeChild.Save());
            first.Add(NG.NodeChild.Hidden(new[] { "UI Root/UIPanel/Story/Target", "UI Root/UIPanel/Nowhere/Ghost" }));
            first.Add(NG.NodeChild.Say("UI Root/UIPanel/Story/Talk", "NG_Hello"));
            first.Add(NG.NodeChild.Click("UI Root/UIPanel/Story/Go"));
            first.Add(NG.NodeChild.MoveMainCamera(new Vector3(10f, 20f, -700f), 40));
            NG.Node second = new NG.Node();
            second.Add(NG.NodeChild.Save());
            second.Add(NG.NodeChild.Show(new[] { "UI Root/UIPanel/Story/Target" }));
            load.Nodes.Add(first);
            load.Nodes.Add(second);
            return load;
        }

        private static UIButton SequenceScene()
        {
            Child("UIPanel/Story", "Target");
            GameObject talk = Child("UIPanel/Story", "Talk");
            talk.AddComponent<UILabel>();
            talk.AddComponent<UILocalize>();
            Localization.Set("NG_Hello", "Welcome, lord");
            return Child("UIPanel/Story", "Go").AddComponent<UIButton>();
        }

        [Fact]
        public void GuideRunsASequenceStepByStepAndSavesItsProgress()
        {
            LoadTown();
            UIButton go = SequenceScene();
            GameObject target = GameObject.Find("UI Root/UIPanel/Story/Target");
            Guide.InitNG();
            LoadNodes()[50] = Sequence(50);
            Gui.ActiveUIPanel = EUiPanel.MainMenu;
            LocalSaved.Instance.NG = 0;

            Guide.CheckLoadNode(NG.LoadType.PalaceLevel, EBuildingType.Palace, 99);
            EngineHost.Frames(20);
            Assert.True(NGController.mIsNGing);
            Assert.True(Guide.ObjStory.activeSelf);
            Assert.False(target.activeSelf);
            Assert.Equal("Welcome, lord", Guide.ObjStory.transform.Find("Talk").GetComponent<UILabel>().text);
            Assert.Equal(50, LocalSaved.Instance.LNG);
            Assert.Equal(1, LocalSaved.Instance.NG);
            Assert.NotEqual(40f, Camera.main.orthographicSize);

            go.Click();
            EngineHost.Frames(20);
            Assert.Equal(40f, Camera.main.orthographicSize);
            Assert.Equal(10f, Camera.main.transform.localPosition.x);
            Assert.True(target.activeSelf);
            EngineHost.Frames(40);
            Assert.False(NGController.mIsNGing);
            Assert.False(GameObject.Find("UI Root/UIPanel").transform.Find("Story").gameObject.activeSelf);
            Assert.Equal(51, LocalSaved.Instance.LNG);
            Assert.Equal(0, LocalSaved.Instance.NG);
            Assert.False(LoadNodes().ContainsKey(50));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void GuideResumesAfterTheSavedStep()
        {
            LoadTown();
            SequenceScene();
            GameObject target = GameObject.Find("UI Root/UIPanel/Story/Target");
            Guide.InitNG();
            LoadNodes()[50] = Sequence(50);
            Gui.ActiveUIPanel = EUiPanel.MainMenu;
            LocalSaved.Instance.NG = 1;

            Guide.CheckLoadNode(NG.LoadType.PalaceLevel, EBuildingType.Palace, 99);
            EngineHost.Frames(60);
            Assert.True(target.activeSelf);
            Assert.NotEqual("Welcome, lord", Guide.ObjStory.transform.Find("Talk").GetComponent<UILabel>().text);
            Assert.False(NGController.mIsNGing);
            Assert.Equal(51, LocalSaved.Instance.LNG);
        }

        [Fact]
        public void GuideChoosesItsStepFromTheTownAndIsOverOnlyWhenEveryKindIsDone()
        {
            Town town = LoadTown();
            Guide.InitNG();
            Assert.Equal(6, LoadNodes().Count);
            foreach (NG.LoadNode load in LoadNodes().Values)
                foreach (NG.Node node in load.Nodes)
                    Assert.Equal(NG.NodeType.Save, node.mChilds[0].mType);
            Assert.Equal(5, Guide.GetGuidePveLevel());

            // Palace level 2 with barracks and no hero yet: group 2 from step 4.
            Assert.Equal(2, town.PalaceLevel);
            Assert.NotEmpty(town.Barracks);
            Assert.Empty(town.Heroes);
            Guide.CheckLoadNode();
            Assert.Equal(2, LocalSaved.Instance.LNG);
            Assert.Equal(4, LocalSaved.Instance.NG);
            Assert.False(LoadNodes().ContainsKey(1));

            // A guild member skips the tutorial, which is over once click and dungeon guides are done too.
            town.GuildId = 3;
            LocalSaved.Instance.MagicRoomClick = 1;
            LocalSaved.Instance.LaboratoryClick = 0;
            LocalSaved.Instance.GuidePve = 5;
            Guide.CheckLoadNode();
            Assert.Equal(10, LocalSaved.Instance.LNG);
            Assert.Empty(LoadNodes());
            Assert.False(NGController.mIsLoadOver);
            Assert.True(NGController.IsLoadNodesOver);

            LocalSaved.Instance.LaboratoryClick = 1;
            Guide.CheckLoadNode();
            Assert.True(NGController.mIsLoadOver);
        }

        [Fact]
        public void PalaceRulesHideTheirInterfaceAndGiveItBackOnTheNextLevel()
        {
            LoadTown();
            GameObject guild = Nested("UIPanel/Chat/Anchor/Background/Bar");
            GameObject crystal = Nested("UIPanel/PveMenu/Multiplayer");
            GameApp.GameWorld.PlayerTown.GuildId = 3;
            Guide.StartNG();

            Guide.UpdatePalaceRule(1);
            EngineHost.Frames(20);
            Assert.False(guild.activeSelf);
            Assert.False(crystal.activeSelf);

            Guide.UpdatePalaceRule(2);
            EngineHost.Frames(20);
            Assert.True(crystal.activeSelf);
            Assert.False(guild.activeSelf);

            Guide.UpdatePalaceRule(1);
            EngineHost.Frames(20);
            Assert.True(crystal.activeSelf);
        }

        [Fact]
        public void AbortStopsTheGuideAndSavesItAsSkipped()
        {
            LoadTown();
            UIButton go = SequenceScene();
            foreach (string name in new[] { "HelpPoint", "HelpArrows", "HelpArrowsAttack" }) { Child("UIPanel/Story", name); }
            Guide.InitNG();
            LoadNodes()[50] = Sequence(50);
            Gui.ActiveUIPanel = EUiPanel.MainMenu;
            Guide.CheckLoadNode(NG.LoadType.PalaceLevel, EBuildingType.Palace, 99);
            EngineHost.Frames(20);
            Assert.True(NGController.mIsNGing);

            Guide.StopAll();
            go.Click();
            EngineHost.Frames(20);
            Assert.False(NGController.mIsNGing);
            Assert.False(Guide.enabled);
            Assert.False(GameObject.Find("UI Root/UIPanel").transform.Find("Story").gameObject.activeSelf);
            Assert.NotEqual(40f, Camera.main.orthographicSize);
            Assert.Equal(9, LocalSaved.Instance.LNG);
            Assert.Equal(0, LocalSaved.Instance.NG);
            Assert.True(NGController.CanRay);
        }
    }
}
