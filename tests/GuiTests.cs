using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
            Camera.main.orthographic = true;
            GameGui.SetDefaultCameraPosition(GameApp.GameWorld.PlayerTown.PalaceLevel);
            return GameApp.GameWorld.PlayerTown;
        }

        // The game takes layer 8 as the Facility layer; the stand-in numbers layers as first asked.
        private static readonly int FacilityLayer;
        static GuiTests() { FacilityLayer = LayerMask.NameToLayer("Facility"); }

        private static Facility HitBox(Facility f)
        {
            BoxCollider box = f.GameObject.AddComponent<BoxCollider>();
            box.size = new Vector3(GridManager.Width * f.FacilityTemplate.Tile, GridManager.Height, 1f);
            box.center = box.size * 0.5f;
            f.GameObject.layer = FacilityLayer;
            return f;
        }

        private static void Tap(Vector3 at) { TestGame.Drag(at, at); }

        private static GameObject Child(string parentPath, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = GameObject.Find("UI Root").transform.Find(parentPath);
            return go;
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

            TestGame.Drag(new Vector3(300f, 300f, 0f), new Vector3(100000f, 100000f, 0f));
            Assert.Equal(-40f, Camera.main.transform.position.x, 2);
            Assert.Equal(-20f, Camera.main.transform.position.y, 2);

            TestGame.Drag(new Vector3(300f, 300f, 0f), new Vector3(-100000f, -100000f, 0f));
            Assert.Equal(town.ColumnsNumber * GridManager.Width + GridManager.Width + 20f, Camera.main.transform.position.x, 2);
            Assert.Equal(town.RowsNumber * GridManager.Height + 60f, Camera.main.transform.position.y, 2);

            Input.SetMouseScroll(new Vector2(0f, -100f));
            EngineHost.Frame();
            Assert.Equal(85f, Camera.main.orthographicSize);
            Input.SetMouseScroll(new Vector2(0f, 100f));
            EngineHost.Frame();
            Assert.Equal(25f, Camera.main.orthographicSize);
            Assert.Empty(EngineHost.Exceptions);
        }

        private static Facility Worker(Town town) { return town.Facilities.Values.First(f => f.FacilityTemplate.BuildType == EBuildingType.Worker); }

        private static Vector3 ScreenOf(int rows, int columns)
        {
            return Camera.main.WorldToScreenPoint(new Vector3(columns * GridManager.Width + 1f, rows * GridManager.Height + 1f, 0f));
        }

        private static Vector3 ScreenOf(Facility f) { return ScreenOf(f.LocationRows, f.LocationColumns); }

        [Fact]
        public void TappedBuildingDragsToAFreePlaceAndIsRefusedOnAnother()
        {
            Town town = LoadTown();
            Facility worker = HitBox(Worker(town));
            FacilityLocation free = null;
            for (int r = 0; r < town.RowsNumber && free == null; r++)
                for (int c = 0; c < town.ColumnsNumber && free == null; c++)
                    if (r != worker.LocationRows && town.IsCanMoveToNewLocation(worker, new FacilityLocation(r, c))) { free = new FacilityLocation(r, c); }
            Assert.NotNull(free);

            Tap(ScreenOf(worker));
            Assert.Same(worker, Gui.ChoisedFacility);
            Assert.True(Gui.GetUI(EUiPanel.Arrows).IsOpen);
            TestGame.Drag(ScreenOf(worker), ScreenOf(free.Rows, free.Columns));
            Assert.True(Gui.IsCanMoveNow);
            Gui.OnSaveFacilityNewLocation();
            Assert.Equal(free.Rows, worker.LocationRows);
            Assert.Equal(free.Columns, worker.LocationColumns);
            Assert.Null(Gui.ChoisedFacility);

            Tap(ScreenOf(worker));
            TestGame.Drag(ScreenOf(worker), ScreenOf(town.Palace));
            Assert.False(Gui.IsCanMoveNow);
            Assert.Equal(town.Palace.LocationRows, Gui.ChoisedLocation.Rows);
            Tap(ScreenOf(town.RowsNumber + 5, 0));
            Assert.Equal(free.Rows, worker.LocationRows);
            Assert.Equal(free.Columns, worker.LocationColumns);
            Assert.Null(Gui.ChoisedFacility);
            Assert.False(Gui.GetUI(EUiPanel.Arrows).IsOpen);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void BuildModeDropsTheNewBuildingAndEditModeKeepsItsPlace()
        {
            Town town = LoadTown();
            Building added = town.AddBuilding(Worker(town).FacilityTemplate);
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
            Facility worker = HitBox(Worker(town));
            int rows = worker.LocationRows;
            EngineHost.Frames(20);
            Tap(ScreenOf(worker));
            Assert.True(Gui.GetUI(EUiPanel.Arrows).IsOpen);
            Assert.False(Gui.GetUI(EUiPanel.BuildFunction).IsOpen);
            Tap(ScreenOf(town.RowsNumber + 5, 0));
            Assert.Equal(rows, worker.LocationRows);
            Assert.Null(Gui.ChoisedFacility);
            formation.State = FormationController.EFormationState.Normal;
            Assert.False(Gui.IsEdit);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TapOnEmptyGroundWithABuildingChosenShowsTheFreeRoomsForOnePlay()
        {
            Town town = LoadTown();
            int free = town.CanBornRooms(false).Count;
            Assert.NotEqual(0, free);
            Facility worker = HitBox(Worker(town));
            Tap(ScreenOf(worker));
            Tap(ScreenOf(town.RowsNumber + 5, 0));
            Assert.Equal(free, GameObject.FindObjectsOfType<Animator>().Length);
            Assert.False(GameObject.FindObjectsOfType<Animator>()[0].GetBool("IsLoop"));

            Tap(ScreenOf(worker));
            Tap(ScreenOf(town.RowsNumber + 5, 0));
            Assert.Equal(free, GameObject.FindObjectsOfType<Animator>().Length);
            EngineHost.Frames(40, 0.05f);
            Assert.Empty(GameObject.FindObjectsOfType<Animator>());
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TappedAttackBuildingShowsItsRangeWhichFollowsItAndGoesWithTheChoice()
        {
            Town town = LoadTown();
            Facility cannon = HitBox(town.AddBuilding(FacilityTemplate.GetTemplate(2201)));
            Tap(ScreenOf(cannon));
            Transform range = GameObject.Find("Facilityrange").transform, outer = range.Find("Facilityrange2"), inner = range.Find("Facilityrange3");
            Assert.Equal((Vector2)cannon.GameObject.transform.position + new Vector2(0f, 4f), (Vector2)range.position);
            Assert.True(outer.gameObject.activeSelf && inner.gameObject.activeSelf);
            Assert.Equal(new Vector3(4f, 4f, 4f), outer.localScale);
            Assert.Equal(Vector3.one, inner.localScale);

            int column = cannon.LocationColumns;
            TestGame.Drag(ScreenOf(cannon), ScreenOf(cannon.LocationRows, column + 1));
            Assert.Equal((column + 1) * GridManager.Width, range.position.x);

            Gui.SetCholiseFacilityActive(Worker(town));
            EngineHost.Frame();
            Assert.Null(GameObject.Find("Facilityrange"));
            Assert.Empty(EngineHost.Exceptions);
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

        // Starts, from the saved step as a palace upgrade would, a sequence of the guide's own steps:
        // Save, hide (one path not in the scene), show the talk box, say, click, move the camera; then a node that shows again.
        private static void StartSequence(int savedStep)
        {
            NG.LoadNode load = new NG.LoadNode { LoadId = 50, LoadType = NG.LoadType.PalaceLevel, BuildingType = EBuildingType.Palace, BuldingLevel = 99 };
            NG.Node first = new NG.Node();
            first.Add(NG.NodeChild.Save());
            first.Add(NG.NodeChild.Hidden(new[] { "UI Root/UIPanel/Story/Label", "UI Root/UIPanel/Nowhere/Ghost" }));
            first.Add(NG.NodeChild.Show(new[] { "UI Root/UIPanel/Story/NPCtalk" }));
            first.Add(NG.NodeChild.Say("UI Root/UIPanel/Story/NPCtalk/Sprite/Label", "NG_Hello"));
            first.Add(NG.NodeChild.Click("UI Root/UIPanel/Story/NPCtalk/Black"));
            first.Add(NG.NodeChild.MoveMainCamera(new Vector3(10f, 20f, -700f), 40));
            NG.Node second = new NG.Node();
            second.Add(NG.NodeChild.Save());
            second.Add(NG.NodeChild.Show(new[] { "UI Root/UIPanel/Story/Label" }));
            load.Nodes.Add(first);
            load.Nodes.Add(second);
            Guide.InitNG();
            LoadNodes()[50] = load;
            Gui.ActiveUIPanel = EUiPanel.MainMenu;
            LocalSaved.Instance.NG = savedStep;
            Guide.CheckLoadNode(NG.LoadType.PalaceLevel, EBuildingType.Palace, 99);
        }

        // The story's first talk box: its line and the tap that goes on.
        private static UIButton SequenceScene()
        {
            Localization.Set("NG_Hello", "Welcome, lord");
            return GameObject.Find("UI Root").transform.Find("UIPanel/Story/NPCtalk/Black").GetComponent<UIButton>();
        }

        [Fact]
        public void GuideRunsASequenceStepByStepAndSavesItsProgress()
        {
            LoadTown();
            UIButton go = SequenceScene();
            GameObject target = GameObject.Find("UI Root/UIPanel/Story/Label");
            StartSequence(0);
            EngineHost.Frames(20);
            Assert.True(NGController.mIsNGing);
            Assert.True(Guide.ObjStory.activeSelf);
            Assert.False(target.activeSelf);
            Assert.Equal("Welcome, lord", Guide.ObjStory.transform.Find("NPCtalk/Sprite/Label").GetComponent<UILabel>().text);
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
            Assert.False(Guide.ObjStory.activeSelf);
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
            GameObject target = GameObject.Find("UI Root/UIPanel/Story/Label");
            StartSequence(1);
            EngineHost.Frames(60);
            Assert.True(target.activeSelf);
            Assert.NotEqual("Welcome, lord", Guide.ObjStory.transform.Find("NPCtalk/Sprite/Label").GetComponent<UILabel>().text);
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
            GameObject guild = GameObject.Find("UI Root/UIPanel").transform.Find("Chat/Anchor/Background/Bar").gameObject;
            GameObject crystal = GameObject.Find("UI Root/UIPanel").transform.Find("PveMenu/Multiplayer").gameObject;
            // The rules hide what they find on screen: the chat and the dungeon menu are open.
            Gui.OpenUI(EUiPanel.Chat);
            Gui.OpenUI(EUiPanel.PveMenu);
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
            StartSequence(0);
            EngineHost.Frames(20);
            Assert.True(NGController.mIsNGing);

            Guide.StopAll();
            go.Click();
            EngineHost.Frames(20);
            Assert.False(NGController.mIsNGing);
            Assert.False(Guide.enabled);
            Assert.False(Guide.ObjStory.activeSelf);
            Assert.NotEqual(40f, Camera.main.orthographicSize);
            Assert.Equal(9, LocalSaved.Instance.LNG);
            Assert.Equal(0, LocalSaved.Instance.NG);
            Assert.True(NGController.CanRay);
        }
    }
}
