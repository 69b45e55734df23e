/*
 * Drives the loaded town through TestGame and EngineHost the way a player would. Each test starts
 * a fresh game against its server and runs frames. It taps buildings by turning their grid cell
 * into a screen point and dragging on the spot, clicks panel buttons, and then checks the town,
 * the panels and the server's stored state. Where an hour or more must pass, the tests give
 * EngineHost.Frames a large second argument, which lets hunts, upgrades, card expiry and mine
 * output come due on the game clock. game.Restart reloads from the server, so checks after it show
 * what the server kept rather than client state.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>
    /// Building in the loaded town as a player does it: the build window, placing with OK or No,
    /// upgrading a tapped building with a worker hut, collecting the mines, the magic bean's hunt and
    /// harvest, the laboratory's research, and the data the town's buildings need.
    /// </summary>
    public class BuildTests
    {
        /// <summary>
        /// A property rather than a stored field, so each use reads GameApp.GameGui afresh.
        /// </summary>
        private static GameGui Gui { get { return GameApp.GameGui; } }

        /// <summary>
        /// Rows come first in the arguments, but columns give x and rows give y. The world point is
        /// columns * Width + 1 across and rows * Height + 1 up. If GridManager.Width were 2, column
        /// 3 would give x = 7.
        /// </summary>
        private static Vector3 ScreenOf(int rows, int columns)
        {
            return Camera.main.WorldToScreenPoint(new Vector3(columns * GridManager.Width + 1f, rows * GridManager.Height + 1f, 0f));
        }

        /// <summary>
        /// A tap is a drag that starts and ends at the same screen point, the facility's cell as
        /// mapped by ScreenOf.
        /// </summary>
        private static void Tap(Facility f)
        {
            Vector3 at = ScreenOf(f.LocationRows, f.LocationColumns);
            TestGame.Drag(at, at);
        }

        /// <summary>
        /// First throws if the town has no gold-producing mine, which fails the test. With several,
        /// it takes the first in town.Mines order.
        /// </summary>
        private static Mine GoldMine(Town town)
        {
            return town.Mines.First(m => m.FacilityTemplate.ProductCurrencyType == ECurrencyType.Gold);
        }

        // The menu's upgrade, started from the building's window.
        private static void Upgrade(BuildFunctionController function)
        {
            // Click's result is asserted for both buttons, so a click that does not go through
            // fails here rather than in a later state check. The upgrade is confirmed with the
            // info panel's ButtonNow.
            Assert.True(function.ButtonUpgrade.Click());
            Assert.True(Panel<BuildingInfoController>(EUiPanel.BuildingInfo).ButtonNow.Click());
        }

        // The message window that tells why something is refused.
        private static string Refusal()
        {
            // The window is closed with OK before returning, so the next step meets no open
            // message window. The returned Msg attribute holds a key such as
            // Build_Refusal_NoFreeWorker in these tests.
            WindowOneButtonController window = Panel<WindowOneButtonController>(EUiPanel.WindowOneButton);
            Assert.True(window.IsOpen);
            Assert.True(window.ButtonOK.Click());
            return window.Attribute.String("Msg");
        }

        [Fact]
        public void BuildButtonListsBuildingsOKPlacesOneWithAHutAndNoDropsAnother()
        {
            using var game = new TestGame();
            Town town = game.StartToTown();
            EngineHost.Frames(2);
            // Taken after the first frames, so later counts compare against the loaded town. The
            // placed autoballista adds one, and the dropped building adds none.
            int count = town.Facilities.Count;
            MainMenuController menu = Panel<MainMenuController>(EUiPanel.MainMenu);

            menu.ButtonBuild.Click();
            EngineHost.Frame();
            BuildController build = Panel<BuildController>(EUiPanel.Build);
            Assert.True(build.IsOpen);
            Assert.Equal(EBuildType.Building, build.BuildType);
            // Grids and Toggles are indexed by the build type minus one, so the first build type
            // has index 0.
            Transform grid = build.Grids[(int)EBuildType.Building - 1].transform;
            // Palace 2 allows the mines, stores, huts and barracks; the palace and the hero throne are not built.
            Assert.Equal(new[] { "*002", "*003", "*004", "*005", "*006", "*007" }, Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name).ToArray());
            Assert.Equal("GoldMine", grid.Find("*002/Item/SpriteFace").GetComponent<UISprite>().spriteName);

            // The defences tab lists the autoballista; choosing it starts placing it with its range.
            build.Toggles[(int)EBuildType.Defense - 1].value = true;
            Transform defences = build.Grids[(int)EBuildType.Defense - 1].transform;
            defences.Find("*010/Item").GetComponent<UIButton>().Click();
            Assert.False(build.IsOpen);
            Assert.True(Gui.IsBuild);
            // The facility being placed is read from the GUI. Assert.Same below shows it is the
            // very object the town later returns by id, so OK keeps this instance rather than
            // making another.
            Facility autoballista = Gui.ChoisedFacility;
            Assert.Equal(EBuildingType.Autoballista, autoballista.FacilityTemplate.BuildType);
            Assert.True(Panel<BuildOKorNoController>(EUiPanel.BuildOKorNo).IsOpen);
            Assert.True(GameObject.Find("Facilityrange").transform.Find("Facilityrange2").gameObject.activeSelf);

            // Before OK, once the camera is over it, it is dragged to another free place.
            EngineHost.Frames(10, 0.1f);
            // Scans from the highest row and column index downwards for the first cell, other than
            // the current one, where the town accepts the autoballista. The loop conditions stop
            // both loops once free is set. If no cell fits, free stays null and the Drag line
            // throws.
            FacilityLocation free = null;
            for (int r = town.RowsNumber - 1; r >= 0 && free == null; r--)
                for (int c = town.ColumnsNumber - 1; c >= 0 && free == null; c--)
                    if ((r != autoballista.LocationRows || c != autoballista.LocationColumns) && town.IsCanMoveToNewLocation(autoballista, new FacilityLocation(r, c))) free = new FacilityLocation(r, c);
            // Drags from the facility's current cell to the chosen free cell. The next line checks
            // that the GUI accepts the spot before OK is pressed.
            TestGame.Drag(ScreenOf(autoballista.LocationRows, autoballista.LocationColumns), ScreenOf(free.Rows, free.Columns));
            Assert.True(Gui.IsCanMoveNow);
            Panel<BuildOKorNoController>(EUiPanel.BuildOKorNo).ButtonOK.Click();
            Assert.Equal(new[] { free.Rows, free.Columns }, new[] { autoballista.LocationRows, autoballista.LocationColumns });
            Assert.False(Gui.IsBuild);
            Assert.False(Panel<BuildOKorNoController>(EUiPanel.BuildOKorNo).IsOpen);
            Assert.Same(autoballista, town.GetFacilityByID(autoballista.FacilityId));
            Assert.Equal(count + 1, town.Facilities.Count);
            Assert.Same(autoballista, town.GetFacilityByGameObject(autoballista.GameObject));
            // The server's copy is checked through TestGame.Wait, not at once as the town's own
            // state is. The layout is keyed by facility id, and its profile stores rows as x,
            // columns as y, and level 1.
            Assert.True(TestGame.Wait(() => game.Server.BuildTown().layout.ContainsKey(autoballista.FacilityId)));
            SprotoType.town.BuildingProfile kept = game.Server.BuildTown().layout[autoballista.FacilityId];
            Assert.Equal(new long[] { autoballista.LocationRows, autoballista.LocationColumns, 1 }, new[] { kept.x, kept.y, kept.level });

            // Another one, dropped with No.
            menu.ButtonBuild.Click();
            grid.Find("*007/Item").GetComponent<UIButton>().Click();
            // The GameObject is kept before No, because No clears mVirtualFacility. The object
            // itself is then checked as gone through its == null.
            GameObject dropped = Gui.ChoisedFacility.GameObject;
            Panel<BuildOKorNoController>(EUiPanel.BuildOKorNo).ButtonNo.Click();
            EngineHost.Frame();
            Assert.False(Gui.IsBuild);
            Assert.Null(town.mVirtualFacility);
            Assert.True(dropped == null);
            Assert.Equal(count + 1, town.Facilities.Count);
            Assert.Equal(2, town.WorkerMaxNumber);
            Assert.Empty(EngineHost.Exceptions);

            // The server keeps it: it stands there after a restart.
            game.Restart();
            // The town is read anew from GameApp.GameWorld rather than through town, as the other
            // tests also do after a restart.
            Facility built = GameApp.GameWorld.PlayerTown.GetFacilityByID(autoballista.FacilityId);
            Assert.Equal(new[] { free.Rows, free.Columns }, new[] { built.LocationRows, built.LocationColumns });
        }

        [Fact]
        public void TheTownsMagicBeanHuntsAndATapAfterTheHuntReachesItsHarvest()
        {
            using var game = new TestGame();
            Town town = game.StartToTown();
            EngineHost.Frames(2);
            MagicBeanBuilding bean = town.MagicBeanBuilding;
            // The town's bean and the bean system's bean are one object, so the state read from
            // the system applies to the building being tapped.
            Assert.Same(bean, GameApp.MagicBeanSystem.MagicBeanBuilding);
            Assert.Equal(MagicBeanSystem.BeanState.Hunting, GameApp.MagicBeanSystem.GetState());
            MagicBeanHarvestController harvest = Panel<MagicBeanHarvestController>(EUiPanel.MagicBeansHavestTips);

            // While it hunts, a tap shows the bean's menu and no harvest.
            Tap(bean);
            Assert.Same(bean, Gui.ChoisedFacility);
            Assert.True(Panel<BuildFunctionController>(EUiPanel.BuildFunction).IsOpen);
            Assert.False(harvest.IsOpen);

            // Two frames of 3600 each let the hunt end on the game clock. The next tap then opens
            // the harvest panel instead of only the menu.
            EngineHost.Frames(2, 3600f);
            Assert.Equal(MagicBeanSystem.BeanState.Hunted, GameApp.MagicBeanSystem.GetState());
            Tap(bean);
            Assert.True(harvest.IsOpen);
            // The reward sprites and values are read only after one more frame has run with the
            // panel open.
            EngineHost.Frame();
            Assert.Equal(new[] { "Consumable_1", "Consumable_2" }, new[] { harvest.RewardPlusFace[0].spriteName, harvest.RewardPlusFace[1].spriteName });
            Assert.Equal("2", harvest.RewardValue[0].text);

            // Read before harvesting, so the check is an increase of 2, matching the reward value
            // "2" shown, whatever the starting stock.
            int bombs = GameApp.ItemSystem.GetItemCount(20001);
            harvest.HarvestButton.Click();
            Assert.False(harvest.IsOpen);
            Assert.Equal(bombs + 2, GameApp.ItemSystem.GetItemCount(20001));
            // Harvesting also counts once towards the WaterMagicBean task; GetPoint is asked with
            // 0 as its second argument.
            Assert.Equal(1, GameApp.TaskSystem.GetPoint(ETaskType.WaterMagicBean, 0));
            // Nothing more to collect: the next hunt begins.
            EngineHost.Frame();
            Assert.Equal(MagicBeanSystem.BeanState.Hunting, GameApp.MagicBeanSystem.GetState());
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TappedMineUpgradesWithAHutOnTheGameClockAndThenCountsAnew()
        {
            using var game = new TestGame();
            Town town = game.StartToTown();
            EngineHost.Frames(2);
            Mine mine = GoldMine(town);
            // Starting point: 200 gold an hour and 2 free huts. An upgrading mine yields nothing,
            // so ProductGoldHour falls to 0 during the upgrade and comes back as 400 at level 2.
            Assert.Equal(200, town.ProductGoldHour);
            Assert.Equal(2, town.WorkerNumber);

            Tap(mine);
            BuildFunctionController function = Panel<BuildFunctionController>(EUiPanel.BuildFunction);
            Assert.True(function.IsOpen);
            Assert.Equal("1", function.LabelLevel.text);
            Upgrade(function);
            Assert.False(function.IsOpen);
            // The state change is awaited with TestGame.Wait, while the hut count right after is
            // read directly.
            Assert.True(TestGame.Wait(() => mine.BuildingState == EBuildingState.Upgrade));
            Assert.Equal(1, town.WorkerNumber);
            Assert.Equal(0, town.ProductGoldHour);
            // Exactly one of the server's worker dorms must be working on this mine's id, so the
            // server records which hut took the job.
            Assert.Single(game.Server.BuildTown().worker_dorms.Values, d => d.working_bid == mine.FacilityId);

            // A second building upgrades with the other hut; a third finds none free, also after a
            // restart, when the server sends the upgrades under way with their huts at work.
            Tap(town.Barracks[0]);
            // The BuildFunction panel fetched earlier is reused; the tap on the barracks brings it
            // up for that building.
            Upgrade(function);
            Assert.Equal(0, town.WorkerNumber);
            // Both LC_TOWN_UPGRADE messages must reach the server before the restart, or the
            // restarted town could lack the second upgrade.
            Assert.True(TestGame.Wait(() => game.Count((int)EServerMsgId.LC_TOWN_UPGRADE) == 2));
            game.Restart();
            // The town, the mine and the panel are all looked up again, as the old references
            // belong to the game before the restart.
            town = GameApp.GameWorld.PlayerTown;
            mine = GoldMine(town);
            function = Panel<BuildFunctionController>(EUiPanel.BuildFunction);
            Assert.Equal(new[] { EBuildingState.Upgrade, EBuildingState.Upgrade }, new[] { mine.BuildingState, town.Barracks[0].BuildingState });
            Assert.Equal(0, town.WorkerNumber);
            Tap(town.Palace);
            Upgrade(function);
            // With no hut free, the palace upgrade is refused. Refusal returns the key and closes
            // the message window.
            Assert.Equal("Build_Refusal_NoFreeWorker", Refusal());
            // Nor is anything built without a free hut.
            int count = town.Facilities.Count;
            Panel<MainMenuController>(EUiPanel.MainMenu).ButtonBuild.Click();
            // The *002 item of the building grid is chosen and OK pressed. The refusal comes on
            // OK, and the facility count stays the same.
            Panel<BuildController>(EUiPanel.Build).Grids[(int)EBuildType.Building - 1].transform.Find("*002/Item").GetComponent<UIButton>().Click();
            Panel<BuildOKorNoController>(EUiPanel.BuildOKorNo).ButtonOK.Click();
            Assert.Equal("Build_Refusal_NoFreeWorker", Refusal());
            Assert.Equal(count, town.Facilities.Count);
            // No drops the building being placed, ending build mode before the clock is run on.
            Panel<BuildOKorNoController>(EUiPanel.BuildOKorNo).ButtonNo.Click();

            // Two frames of 700 each finish both upgrades. The mine is then level 2, holds up to
            // 1000 and yields 400 an hour, and both huts are free again.
            EngineHost.Frames(2, 700f);
            Assert.Equal(EBuildingState.Normal, mine.BuildingState);
            Assert.Equal(2, mine.FacilityTemplate.Level);
            Assert.Equal(1000, mine.Capacity);
            Assert.Equal(400, town.ProductGoldHour);
            Assert.Equal(2, town.WorkerNumber);
            // The upgrade task is counted per building type, keyed by the GoldMine type as an int.
            Assert.Equal(1, GameApp.TaskSystem.GetPoint(ETaskType.UpgradeBuildingCount, (int)EBuildingType.GoldMine));

            // Level 3 needs a palace of level 3.
            Tap(mine);
            Upgrade(function);
            Assert.Equal("Build_Refusal_PalaceLevel", Refusal());
            Assert.Equal(EBuildingState.Normal, mine.BuildingState);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void MineOutputBuildsUpOnTheGameClockAndIsCollectedIntoTheStores()
        {
            using var game = new TestGame();
            Town town = game.StartToTown();
            EngineHost.Frames(2);
            Mine mine = GoldMine(town);
            CollectController collect = Panel<CollectController>(EUiPanel.Collect);
            // The collect panel is open from the start, with one item per mine named Collect_
            // followed by the facility id.
            Assert.True(collect.IsOpen);
            // Read before collecting, so the check below is of exactly the 400 added.
            int gold = town.GoldStockTotal;

            // After two frames of 3600 the mine shows 400, which is two hours at the 200 an hour
            // seen at the start of the upgrade test.
            EngineHost.Frames(2, 3600f);
            GameObject item = collect.transform.Find("Collect_" + mine.FacilityId).gameObject;
            Assert.True(item.activeSelf);
            Assert.Equal("400", item.transform.Find("LabelValue").GetComponent<UILabel>().text);
            item.GetComponent<UIButton>().Click();
            Assert.Equal(gold + 400, town.GoldStockTotal);
            Assert.False(item.activeSelf);
            Assert.Equal(0, mine.GetProduct());
            // One LC_TOWN_COLLECT message must have reached the server before the restart below
            // reads the server's gold.
            Assert.True(TestGame.Wait(() => game.Count((int)EServerMsgId.LC_TOWN_COLLECT) == 1));

            // A mine holds no more than its capacity.
            EngineHost.Frames(4, 3600f);
            Assert.Equal(mine.Capacity, mine.GetProduct());

            // The collected gold is the server's.
            game.Restart();
            // The restarted town has exactly the earlier gold plus 400. The output left
            // uncollected in the mine afterwards is not part of the stock.
            Assert.Equal(gold + 400, GameApp.GameWorld.PlayerTown.GoldStockTotal);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void MonthCardsAndCityBuffsChangeTheTownsProduction()
        {
            using var game = new TestGame();
            // now is in Unix seconds. The card is put into the server's state before the town
            // starts, expiring an hour from now and last rewarded now.
            long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            game.Server.SetState("month_cards", "{\"1\":{\"type\":1,\"expiry_time\":" + (now + 3600) + ",\"reward_time\":" + now + "}}");
            Town town = game.StartToTown();
            EngineHost.Frames(2);
            // 220 is 20 over the 200 seen once the card has run out, so the card's bonus is in the
            // production.
            Assert.Equal(220, town.ProductGoldHour);

            // The card runs out on the game clock, and its bonus with it.
            EngineHost.Frames(2, 3600f);
            // Two frames of 3600 take the game clock past the card's expiry at now + 3600.
            Assert.False(MonthCardManager.Ins.IsEnableCards());
            Assert.Equal(200, town.ProductGoldHour);
            // A tap on the town's VIP building offers the month cards again.
            Vector3 vip = Camera.main.WorldToScreenPoint(GameObject.Find("GameApp/Town/Vipbuilding").transform.position);
            TestGame.Drag(vip, vip);
            Assert.True(Panel<MonthCardsController>(EUiPanel.MonthCards).IsOpen);

            // A city factor with res_addition 35 is pushed from the server. Gold and meat both go
            // from 200 to 270, which is 200 raised by 35 percent.
            SprotoType.town.Factors factors = new SprotoType.town.Factors { session = 1, factor = new SprotoType.town.TownFactor { res_addition = 35 } };
            game.Server.Push((int)EServerMsgId.SC_CITYFACTOR_CHANGE_NOTIFY, new SprotoType.CityFactorChangeNotify.request { factors = factors });
            // The push is not applied at once, hence the wait on ProductGoldHour before the meat
            // value is read.
            Assert.True(TestGame.Wait(() => town.ProductGoldHour == 270));
            Assert.Equal(270, town.ProductMeatHour);
            Assert.Empty(EngineHost.Exceptions);
        }

        // The town's hero throne, tapped: its menu lists the town's heroes, an owned one is fielded
        // from its icon, and the menu then shows the fielded hero.
        [Fact]
        public void TappedThroneListsTheHeroesAndFieldsAnOwnedOne()
        {
            using var game = new TestGame();
            // The server's account holds Duke.
            Town town = game.StartToTown();
            EngineHost.Frames(2);
            // Single fails unless the town has exactly one hero throne.
            HeroThrone throne = town.Facilities.Values.OfType<HeroThrone>().Single();
            Tap(throne);
            BuildFunctionController function = Panel<BuildFunctionController>(EUiPanel.BuildFunction);
            // The Hero button stays hidden until a hero is fielded; it is shown once Duke is
            // fielded below.
            Assert.False(function.ButtonHero.gameObject.activeSelf);
            function.ButtonStationHero.Click();
            EngineHost.Frame();
            BattlePrepareController prepare = Panel<BattlePrepareController>(EUiPanel.BattlePrepare);
            HeroThroneController view = prepare.HeroThrone;
            Assert.True(prepare.IsOpen && view.gameObject.activeSelf);
            Assert.Equal("1/11", view.HeroNumberLabel.text);
            Assert.True(view.ObjNoHero.activeSelf);
            // Icons are found by the name Hero(Clone) followed by a number. Only Duke is owned, so
            // his ObjUnowned is hidden and mk2's is shown.
            HeroThroneIcon duke = view.GridAttackHeroes.transform.Find("Hero(Clone)2101").GetComponent<HeroThroneIcon>();
            HeroThroneIcon mk2 = view.GridAttackHeroes.transform.Find("Hero(Clone)2103").GetComponent<HeroThroneIcon>();
            Assert.Equal(new[] { false, true }, new[] { duke.ObjUnowned.activeSelf, mk2.ObjUnowned.activeSelf });

            // An unowned hero's icon offers Recruit and not Station.
            mk2.ButtonIcon.Click();
            Assert.Equal(new[] { false, true }, new[] { mk2.ButtonStation.gameObject.activeSelf, mk2.ButtonRecruit.gameObject.activeSelf });
            duke.ButtonIcon.Click();
            duke.ButtonStation.Click();
            // Fielding sets the throne's mStationHero to the town's own Duke object. The view and
            // the menu button update without a frame in between.
            Assert.Same(town.Heroes[EHeroType.Duke], throne.mStationHero);
            Assert.Equal("Duke", view.StationHeroIcon.SpriteFace.spriteName);
            Assert.False(view.ObjNoHero.activeSelf);
            Assert.True(function.ButtonHero.gameObject.activeSelf);

            prepare.ButtonClose.Click();
            Assert.False(prepare.IsOpen);
            // The menu's Hero button opens the Hero panel with the fielded hero as its ParamS.
            function.ButtonHero.Click();
            Assert.True(Gui.IsOpenUi(EUiPanel.Hero));
            Assert.Same(throne.mStationHero, Gui.GetUI(EUiPanel.Hero).ParamS);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void TheLaboratorysMenuOpensTheResearchOfTheTroopsTechsWithTheOneInUseChosen()
        {
            // The server's town has a laboratory in a free room; its menu's research button.
            using var game = new TestGame();
            // The third argument edits the server's start data, adding to town.layout a building
            // with bid 265 at x 1, y 6, level 1. 265 is then the facility id tapped.
            Town town = game.StartToTownAtPalace(4, false, d => d["town"]["layout"].AsArray().Add(JsonNode.Parse("{\"bid\":265,\"x\":1,\"y\":6,\"level\":1}")));
            EngineHost.Frames(2);
            Tap(town.GetFacilityByID(265));
            Panel<BuildFunctionController>(EUiPanel.BuildFunction).ButtonResearch.Click();
            ResearchController research = Panel<ResearchController>(EUiPanel.Research);
            Assert.True(research.IsOpen);
            Assert.Equal(new[] { "MonsterIconModel(Clone)Goblin", "MonsterIconModel(Clone)Ghost" }, research.MonsterIcons.Select(i => i.name));
            // The icon's click handler is called directly through its UIEventListener with the
            // icon's GameObject. Choosing Goblin hides Window1.
            UIEventListener.Get(research.MonsterIcons[0].gameObject).onClick(research.MonsterIcons[0].gameObject);
            Assert.False(research.Window1.activeSelf);

            WeaponController weapon = research.Window2;
            // Goblin's techs are types 1 and 2, and the one in use, type 1, is marked as chosen.
            Assert.Equal(new[] { 1, 2 }, weapon.Icons.Select(i => i.mTechType));
            Assert.Equal(new[] { true, false }, weapon.Icons.Select(i => i.ObjChosed.activeSelf));
            Assert.False(weapon.Icons[0].LabelLevel.gameObject.activeSelf);

            // The fire tech is not researched: it cannot be chosen.
            UIEventListener.Get(weapon.Icons[1].gameObject).onClick(weapon.Icons[1].gameObject);
            EngineHost.Frame();
            weapon.ButtonUse.Click();
            Assert.Equal(new[] { true, false }, weapon.Icons.Select(i => i.ObjChosed.activeSelf));
            Assert.Equal("Tech_Goblin_Fire_Info", weapon.LocalizeTechInfo.key);
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
