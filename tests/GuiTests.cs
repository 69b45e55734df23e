/*
 * Checks the town screen's interface against a fresh TestGame, which each test owns and disposes
 * through IDisposable. The tests cover server error notices, collection tips, camera bounds,
 * moving buildings, the formation editor, attack ranges, collect icons and palace rules that hide
 * parts of the interface. Input goes through TestGame.Drag, where a tap is a drag that starts and
 * ends on the same point. Grid cells are turned into screen points through the main camera. The
 * engine is stepped with EngineHost frames, sometimes with long time steps so that mines fill up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using SprotoType;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GuiTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own game, and
        /// Dispose shuts it down.
        /// </summary>
        private readonly TestGame mGame = new TestGame();

        public void Dispose()
        {
            mGame.Dispose();
        }

        private static GameGui Gui { get { return GameApp.GameGui; } }
        private static NGController Guide { get { return GameApp.msInstance.GetNGController(); } }

        // A new player's town past the guide's lessons, loaded as the player starts the game.
        private Town LoadTown(int palace = 4)
        {
            // Two frames after loading let the town's interface open before the test uses it.
            Town town = mGame.StartToTownAtPalace(palace);
            EngineHost.Frames(2);
            return town;
        }

        /// <summary>
        /// A tap is a drag whose start and end are the same screen point.
        /// </summary>
        private static void Tap(Vector3 at) { TestGame.Drag(at, at); }

        [Fact]
        public void ServerErrorNoticeOpensItsWindow()
        {
            mGame.StartToTown();
            int oops = (int)EServerMsgId.LC_OOPS_NOTIFY;

            // Notice type 1001 opens the one-button window with the ChangeOccupation type.
            mGame.Server.Push(oops, new OopsNotify.request { otype = 1001 });
            Assert.True(TestGame.Wait(() => Gui.IsOpenUi(EUiPanel.WindowOneButton)));
            Assert.Equal((int)WindowOneButtonController.Type.ChangeOccupation, Gui.GetUI(EUiPanel.WindowOneButton).Attribute.Int("Type"));

            // Type 1002 opens the servers info panel, which carries the notice's code under
            // OopsCode.
            mGame.Server.Push(oops, new OopsNotify.request { otype = 1002, code = "E7" });
            Assert.True(TestGame.Wait(() => Gui.GetUI(EUiPanel.ServersInfo).IsOpen));
            Assert.Equal("E7", Gui.GetUI(EUiPanel.ServersInfo).Attribute["OopsCode"]);

            // Type 3 switches the one-button window to ErrorNeedStart without showing the network
            // error view. The server then drops the client, leaving no client connected.
            mGame.Server.Push(oops, new OopsNotify.request { otype = 3 });
            Assert.True(TestGame.Wait(() => Gui.GetUI(EUiPanel.WindowOneButton).Attribute.Int("Type") == (int)WindowOneButtonController.Type.ErrorNeedStart));
            Assert.False(Gui.mIsShowNetErrorView);
            Assert.True(TestGame.Wait(() => mGame.Server.ClientCount == 0));
        }

        [Fact]
        public void TipsOfTwoCollectedMinesShowOneAfterAnotherAndTheAlertClosesWhenDone()
        {
            Town town = LoadTown();
            // Two frames of 3600 seconds each let the mines produce something to collect.
            EngineHost.Frames(2, 3600f);
            Transform collect = Gui.GetUI(EUiPanel.Collect).transform;
            foreach (ECurrencyType kind in new[] { ECurrencyType.Gold, ECurrencyType.Meat })
            {
                // Collects the first mine that produces each currency. First throws if the town
                // has no such mine.
                Mine mine = town.Mines.First(m => m.FacilityTemplate.ProductCurrencyType == kind);
                Assert.True(collect.Find("Collect_" + mine.FacilityId).GetComponent<UIButton>().Click());
            }
            AlertController alert = Gui.Alert;
            Assert.True(alert.IsOpen);
            // The first collection's tip shows +400 gold, and the second collection waits its turn
            // as one pending tip.
            Assert.Equal("+400", alert.CurrentText);
            Assert.Equal("Gold", alert.TipsIcon.spriteName);
            Assert.Equal(1, alert.PendingCount);

            // After 50 frames the tip moves on to meat, and after 50 more the alert closes.
            EngineHost.Frames(50);
            Assert.StartsWith("+", alert.CurrentText);
            Assert.Equal("Meat", alert.TipsIcon.spriteName);
            EngineHost.Frames(50);
            Assert.False(alert.IsOpen);
        }

        [Fact]
        public void TownCameraPansAndZoomsWithinItsBounds()
        {
            Town town = LoadTown();
            // Sets a known zoom and position so that the clamped values below do not depend on the
            // earlier camera.
            Camera.main.orthographicSize = 52.5f;
            Camera.main.transform.position = new Vector3(100f, 100f, -700f);

            // A drag far beyond any bound clamps the camera at its lower corner, (-40, -20).
            TestGame.Drag(new Vector3(300f, 300f, 0f), new Vector3(100000f, 100000f, 0f));
            Assert.Equal(-40f, Camera.main.transform.position.x, 2);
            Assert.Equal(-20f, Camera.main.transform.position.y, 2);

            TestGame.Drag(new Vector3(300f, 300f, 0f), new Vector3(-100000f, -100000f, 0f));
            // The opposite drag clamps at the far corner: x is columns times the cell width, plus
            // one more width, plus 20; y is rows times the cell height, plus 60.
            Assert.Equal(town.ColumnsNumber * GridManager.Width + GridManager.Width + 20f, Camera.main.transform.position.x, 2);
            Assert.Equal(town.RowsNumber * GridManager.Height + 60f, Camera.main.transform.position.y, 2);

            // Scrolling down zooms out to the largest size, 85, and scrolling up zooms in to the
            // smallest, 25.
            Input.SetMouseScroll(new Vector2(0f, -100f));
            EngineHost.Frame();
            Assert.Equal(85f, Camera.main.orthographicSize);
            Input.SetMouseScroll(new Vector2(0f, 100f));
            EngineHost.Frame();
            Assert.Equal(25f, Camera.main.orthographicSize);
            Assert.Empty(EngineHost.Exceptions);
        }

        /// <summary>
        /// Returns the first Worker building. First throws if the town has none.
        /// </summary>
        private static Facility Worker(Town town) { return town.Facilities.Values.First(f => f.FacilityTemplate.BuildType == EBuildingType.Worker); }

        private static Vector3 ScreenOf(int rows, int columns)
        {
            // Adds one world unit to each coordinate so that the point lands just inside the cell
            // instead of on its corner.
            return Camera.main.WorldToScreenPoint(new Vector3(columns * GridManager.Width + 1f, rows * GridManager.Height + 1f, 0f));
        }

        private static Vector3 ScreenOf(Facility f) { return ScreenOf(f.LocationRows, f.LocationColumns); }

        [Fact]
        public void TappedBuildingDragsToAFreePlaceAndIsRefusedOnAnother()
        {
            Town town = LoadTown();
            Facility worker = Worker(town);
            FacilityLocation free = null;
            // Searches row by row for a cell the worker may move to, skipping the worker's own
            // row, and stops at the first one found.
            for (int r = 0; r < town.RowsNumber && free == null; r++)
                for (int c = 0; c < town.ColumnsNumber && free == null; c++)
                    if (r != worker.LocationRows && town.IsCanMoveToNewLocation(worker, new FacilityLocation(r, c))) { free = new FacilityLocation(r, c); }
            Assert.NotNull(free);

            Tap(ScreenOf(worker));
            Assert.Same(worker, Gui.ChoisedFacility);
            Assert.True(Gui.GetUI(EUiPanel.Arrows).IsOpen);
            // Dragging the chosen building to the free cell leaves the move allowed.
            TestGame.Drag(ScreenOf(worker), ScreenOf(free.Rows, free.Columns));
            Assert.True(Gui.IsCanMoveNow);
            // A tap five rows below the grid lands off the town. It confirms the move and clears
            // the chosen building.
            Tap(ScreenOf(town.RowsNumber + 5, 0));
            Assert.Equal(free.Rows, worker.LocationRows);
            Assert.Equal(free.Columns, worker.LocationColumns);
            Assert.Null(Gui.ChoisedFacility);

            Tap(ScreenOf(worker));
            // Dragging onto the palace is refused, but the chosen location still follows the drag.
            TestGame.Drag(ScreenOf(worker), ScreenOf(town.Palace));
            Assert.False(Gui.IsCanMoveNow);
            Assert.Equal(town.Palace.LocationRows, Gui.ChoisedLocation.Rows);
            // Tapping off the grid then returns the worker to its last accepted cell.
            Tap(ScreenOf(town.RowsNumber + 5, 0));
            Assert.Equal(free.Rows, worker.LocationRows);
            Assert.Equal(free.Columns, worker.LocationColumns);
            Assert.Null(Gui.ChoisedFacility);
            Assert.False(Gui.GetUI(EUiPanel.Arrows).IsOpen);
            Assert.Empty(EngineHost.Exceptions);

            // The server keeps the move: the hut stands there after a restart.
            mGame.Restart();
            // Looks the worker up by id in the town reloaded from the server.
            Facility kept = GameApp.GameWorld.PlayerTown.GetFacilityByID(worker.FacilityId);
            Assert.Equal(new[] { free.Rows, free.Columns }, new[] { kept.LocationRows, kept.LocationColumns });
        }

        // At palace 5 the second formation is open, and empty.
        [Fact]
        public void InTheFormationEditorATappedBuildingShowsItsArrowsAnEmptyFormationStocksTheTownAndClosingRestoresIt()
        {
            Town town = LoadTown(5);
            ((MainMenuController)Gui.GetUI(EUiPanel.MainMenu)).ButtonFormation.Click();
            // The formation button switches the town into edit mode.
            Assert.True(Gui.IsEdit);
            Facility worker = Worker(town);
            int rows = worker.LocationRows;
            // Twenty frames let the editor settle before the building is tapped.
            EngineHost.Frames(20);
            Tap(ScreenOf(worker));
            Assert.True(Gui.GetUI(EUiPanel.Arrows).IsOpen);
            // In the editor a tap shows only the arrows, not the building's function panel.
            Assert.False(Gui.GetUI(EUiPanel.BuildFunction).IsOpen);
            Tap(ScreenOf(town.RowsNumber + 5, 0));
            Assert.Equal(rows, worker.LocationRows);
            Assert.Null(Gui.ChoisedFacility);

            // Every building leaves the grid into the stock, each kind and level with its icon.
            FormationController formation = (FormationController)Gui.GetUI(EUiPanel.Formation);
            // Records every building's cell before the town is emptied, so that positions can be
            // compared after it is restored.
            Dictionary<int, (int, int)> inUse = town.Facilities.Values.ToDictionary(f => f.FacilityId, f => (f.LocationRows, f.LocationColumns));
            GameObject empty = formation.FormationIcons[1].gameObject;
            // Calls the icon's click handler directly, which selects the second formation.
            UIEventListener.Get(empty).onClick(empty);
            // Every building has gone into the stock, so the stock holds as many entries as the
            // town has facilities.
            Assert.Equal(town.Facilities.Count, formation.Stock.Count);
            Assert.All(town.Facilities.Values, f => Assert.True(f.IsInClearedLocation() && !f.GameObject.activeSelf));
            List<BuildingClass> kinds = GameApp.FormationSystem.BuildingClassList;
            Assert.Equal(kinds.Count, formation.BuildingIcons.Count);
            Assert.Contains(formation.BuildingIcons, i => i.SpriteIcon.spriteName == "HeroThrone");
            // Building icons follow the order of the class list. The hut icon shows 2, one for
            // each worker hut.
            FormationBuildingIcon huts = formation.BuildingIcons[kinds.FindIndex(k => k.type == EBuildingType.Worker)];
            Assert.Equal("2", huts.LabelNumber.text);

            // A hut placed from the stock is dragged to where it stood and let go.
            UIEventListener.Get(huts.ButtonBuilding.gameObject).onClick(huts.ButtonBuilding.gameObject);
            // Clicking the stock icon puts a hut on the grid as the chosen building.
            Facility hut = Gui.ChoisedFacility;
            Assert.True(hut.GameObject.activeSelf);
            // Drags the hut from where it was placed back to the cell it held before the editor
            // was opened.
            TestGame.Drag(ScreenOf(Gui.ChoisedLocation.Rows, Gui.ChoisedLocation.Columns), ScreenOf(inUse[hut.FacilityId].Item1, inUse[hut.FacilityId].Item2));
            Assert.True(Gui.IsCanMoveNow);
            Tap(ScreenOf(town.RowsNumber + 5, 0));
            Assert.Equal(inUse[hut.FacilityId], (hut.LocationRows, hut.LocationColumns));
            Assert.Equal(town.Facilities.Count - 1, formation.Stock.Count);
            // Placing one hut leaves one fewer in the stock, and its label drops from 2 to 1.
            Assert.Equal("1", formation.BuildingIcons.Single(i => i.SpriteIcon.spriteName == huts.SpriteIcon.spriteName).LabelNumber.text);

            // Closed, the editor leaves the town as the formation in use.
            formation.ButtonClose.Click();
            Assert.False(Gui.IsEdit);
            // After the editor closes, every building is active again and stands where it was
            // recorded.
            Assert.All(town.Facilities.Values, f => Assert.True(f.GameObject.activeSelf && inUse[f.FacilityId] == (f.LocationRows, f.LocationColumns)));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TapOnEmptyGroundWithABuildingChosenShowsTheFreeRoomsForOnePlay()
        {
            Town town = LoadTown();
            // Counts the town's free rooms. The assertion below requires at least one.
            int free = town.CanBornRooms(false).Count;
            Assert.NotEqual(0, free);
            Facility worker = Worker(town);
            Tap(ScreenOf(worker));
            Tap(ScreenOf(town.RowsNumber + 5, 0));
            // Tapping off the grid with a building chosen plays one animator for each free room.
            // IsLoop is false, so each plays only once.
            Assert.Equal(free, GameObject.FindObjectsOfType<Animator>().Length);
            Assert.False(GameObject.FindObjectsOfType<Animator>()[0].GetBool("IsLoop"));

            Tap(ScreenOf(worker));
            Tap(ScreenOf(town.RowsNumber + 5, 0));
            Assert.Equal(free, GameObject.FindObjectsOfType<Animator>().Length);
            // Forty frames of 0.05 seconds, two seconds in all, are enough for the animations to
            // finish and be removed.
            EngineHost.Frames(40, 0.05f);
            Assert.Empty(GameObject.FindObjectsOfType<Animator>());
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TappedAttackBuildingShowsItsRangeWhichFollowsItAndGoesWithTheChoice()
        {
            // The server's town has a cannon in a free room.
            Town town = mGame.StartToTownAtPalace(4, false, d => d["town"]["layout"].AsArray().Add(JsonNode.Parse("{\"bid\":278,\"x\":1,\"y\":6,\"level\":1}")));
            EngineHost.Frames(2);
            Facility cannon = town.GetFacilityByID(278);
            // The added building's template is checked before its range is.
            Assert.Equal(2201, cannon.FacilityTemplate.TemplateID);
            Tap(ScreenOf(cannon));
            Transform range = GameObject.Find("Facilityrange").transform, outer = range.Find("Facilityrange2"), inner = range.Find("Facilityrange3");
            // The range sits 4 units above the building's position.
            Assert.Equal((Vector2)cannon.GameObject.transform.position + new Vector2(0f, 4f), (Vector2)range.position);
            Assert.True(outer.gameObject.activeSelf && inner.gameObject.activeSelf);
            // The outer ring is scaled by 4 and the inner ring by 1.
            Assert.Equal(new Vector3(4f, 4f, 4f), outer.localScale);
            Assert.Equal(Vector3.one, inner.localScale);

            int column = cannon.LocationColumns;
            TestGame.Drag(ScreenOf(cannon), ScreenOf(cannon.LocationRows, column + 1));
            // After a drag one column to the right, the range follows to x equal to the new column
            // times the cell width.
            Assert.Equal((column + 1) * GridManager.Width, range.position.x);

            // Choosing another building removes the range object after one frame.
            Tap(ScreenOf(Worker(town)));
            EngineHost.Frame();
            Assert.Null(GameObject.Find("Facilityrange"));
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void AMinesCollectIconSitsOverItHidesWhileTheCameraPansAndComesBack()
        {
            Town town = LoadTown();
            Mine mine = town.Mines.First();
            EngineHost.Frames(2, 3600f);
            Transform item = Gui.GetUI(EUiPanel.Collect).transform.Find("Collect_" + mine.FacilityId);
            // Computes the mine's x in the UI camera's world space by going through viewport
            // coordinates, which is where the collect icon should sit.
            Func<float> over = () => GameGui.GameUICamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(mine.GameObject.transform.position)).x;
            Assert.True(item.gameObject.activeSelf);
            Assert.Equal(over(), item.position.x, 3);

            // Presses at (300, 300) and moves 30 pixels in the next frame, so the camera pans and
            // the icon hides.
            Input.SetMouse(new Vector3(300f, 300f, 0f), 0, true);
            Input.SetMouseButton(0, true);
            EngineHost.Frame();
            Input.SetMouse(new Vector3(330f, 300f, 0f));
            EngineHost.Frame();
            Assert.False(item.gameObject.activeSelf);
            Input.SetMouseButton(0, false);
            Input.SetMouse(new Vector3(330f, 300f, 0f), 0, false);
            // After the button is released, 40 frames bring the icon back over the mine.
            EngineHost.Frames(40);
            Assert.True(item.gameObject.activeSelf);
            Assert.Equal(over(), item.position.x, 3);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void PalaceRulesHideTheInterfaceTheirLevelListsOnceItIsOnScreen()
        {
            // The palace-2 town's rule hides the guild bar of the chat that comes with the main
            // menu and leaves the multiplayer of the dungeon menu; the palace-4 town's leaves both.
            mGame.StartToTown();
            // Uses Transform.Find because, unlike GameObject.Find, it also reaches inactive
            // children such as a hidden bar.
            Func<string, GameObject> find = path => GameObject.Find("UI Root/UIPanel").transform.Find(path).gameObject;
            // Twenty frames let the palace rule act once the interface is on screen.
            EngineHost.Frames(20);
            Assert.True(find("Chat").activeSelf);
            Assert.False(find("Chat/Anchor/Background/Bar").activeSelf);
            TestGame.Panel<MainMenuController>(EUiPanel.MainMenu).ButtonBattle.Click();
            Assert.True(EngineHost.RunUntil(() => Gui.IsOpenUi(EUiPanel.PveMenu) && !Gui.IsOpenUi(EUiPanel.CurtainMap), 200, 0.1f));
            EngineHost.Frames(20);
            Assert.True(find("PveMenu/Multiplayer").activeSelf);

            using TestGame later = new TestGame();
            // find looks at the scene's UI root again, which now shows the palace-4 town, where
            // the guild bar stays visible.
            later.StartToTownAtPalace(4);
            EngineHost.Frames(20);
            Assert.True(find("Chat/Anchor/Background/Bar").activeSelf);
        }
    }
}
