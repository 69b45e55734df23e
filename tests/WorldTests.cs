using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SprotoType;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WorldTests : IDisposable
    {
        private readonly GameServer mServer;

        public WorldTests()
        {
            EngineHost.Reset();
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
            mServer = new GameServer(0);
            mServer.Start();
            string list = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "ServerList.json")).Replace("8888", mServer.Port.ToString());
            string path = Path.Combine(dir, "ServerList.json");
            File.WriteAllText(path, list);
            CommonSettings.ServerListUrl = new Uri(path).AbsoluteUri;
            CommonSettings.IP = "127.0.0.1";
            CommonSettings.Port = mServer.Port;
        }

        public void Dispose()
        {
            mServer.Dispose();
        }

        private static town.BuildingProfile B(int bid, int x, int y, int level)
        {
            return new town.BuildingProfile { bid = bid, x = x, y = y, level = level };
        }

        // Row 0: palace (2 tiles), gold mine, meat mine, gold storage, meat storage, worker hut, stair.
        // Row 1: stair, a free column, barracks level 2 (2 tiles), columns 4..7 free.
        private static town.Town TownMessage(params town.BuildingProfile[] extra)
        {
            town.Town msg = new town.Town();
            msg.profile = new town.TownProfile { name = "Tester", castle_level = 1 };
            msg.layout = new Dictionary<long, town.BuildingProfile>();
            foreach (town.BuildingProfile p in new[] { B(257, 0, 0, 1), B(258, 0, 2, 1), B(259, 0, 3, 1), B(261, 0, 4, 1), B(260, 0, 5, 1), B(262, 0, 6, 1), B(377, 0, 7, 1), B(633, 1, 0, 1), B(263, 1, 2, 2) }.Concat(extra))
            {
                msg.layout[p.bid] = p;
            }
            return msg;
        }

        // Starts the game, loads the shipped sheets, connects to the server stand-in and loads the
        // test's town as the player's town.
        private Town StartWithTown(town.Town msg)
        {
            GameScene.Load();
            EngineHost.Frames(3);
            GameScene.App.GetComponent<GameApp>().InitTemplateConfig();
            GameApp.Client.Connect("127.0.0.1", mServer.Port);
            Assert.True(EngineHost.RunUntil(() => GameApp.Client.IsConnected(), 100));
            Town town = GameApp.GameWorld.LoadPlayerTown(msg);
            EngineHost.Frames(2);
            return town;
        }

        private bool RunUntilRequest(int id)
        {
            return EngineHost.RunUntil(() => mServer.Requests.Contains(id), 60);
        }

        [Fact]
        public void TownLoadsItsFacilitiesRoomsAndCounts()
        {
            List<int> played = new List<int>();
            GameScene.Load();
            EngineHost.Frames(3);
            GameScene.App.GetComponent<GameApp>().InitTemplateConfig();
            Town town = new Town();
            town.Playback += (bid, go) => played.Add(bid);
            town.LoadTownInfo(TownMessage());

            Assert.True(town.mIsInitOver);
            Assert.Equal(9, town.Facilities.Count);
            Assert.Equal(new[] { 257, 258, 259, 260, 261, 262, 263, 377, 633 }, played.OrderBy(b => b));
            Assert.Equal(2, town.RowsNumber);
            Assert.Equal(8, town.ColumnsNumber);
            Assert.IsType<Palace>(town.GetFacilityByID(257));
            Assert.IsType<Mine>(town.GetFacilityByID(258));
            Assert.IsType<Storage>(town.GetFacilityByID(260));
            Assert.IsType<WorkerHut>(town.GetFacilityByID(262));
            Assert.IsType<Barracks>(town.GetFacilityByID(263));
            Assert.Equal(1, town.PalaceLevel);
            Assert.Equal(257, town.GetRoomByLocation(0, 1).Floor);
            Assert.Equal(263, town.GetRoomByLocation(1, 3).Floor);
            Assert.Equal(0, town.GetRoomByLocation(1, 1).Floor);
            Assert.Equal(5000, town.GoldMax);
            Assert.Equal(5000, town.MeatMax);
            Assert.Equal(1, town.WorkerMaxNumber);
            Assert.Equal(200, town.ProductGoldHour);
            Assert.Equal(200, town.ProductMeatHour);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void FreeRoomsListEveryFreeRoomAndBornRoomsOnlyRunsOfTwo()
        {
            Town town = StartWithTown(TownMessage());

            Assert.Equal(new[] { "1,1", "1,4", "1,5", "1,6", "1,7" }, town.FreeRooms.Select(r => r.Rows + "," + r.Columns));
            Assert.Equal(new[] { "1,4", "1,5", "1,6", "1,7" }, town.CanBornRooms().Select(r => r.Rows + "," + r.Columns));
        }

        [Fact]
        public void MovesAreCheckedAgainstRoomsEdgesAndStairs()
        {
            Town town = StartWithTown(TownMessage());
            Facility mine = town.GetFacilityByID(258);
            Facility barracks = town.GetFacilityByID(263);
            Facility stair = town.GetFacilityByID(633);

            Assert.True(town.IsCanMoveToNewLocation(mine, new FacilityLocation(1, 4)));
            Assert.True(town.IsCanMoveToNewLocation(mine, new FacilityLocation(0, 2)));
            Assert.True(town.IsCanMoveToNewLocation(barracks, new FacilityLocation(1, 5)));
            Assert.False(town.IsCanMoveToNewLocation(mine, new FacilityLocation(1, 3)));
            Assert.False(town.IsCanMoveToNewLocation(barracks, new FacilityLocation(1, 7)));
            Assert.False(town.IsCanMoveToNewLocation(mine, new FacilityLocation(2, 0)));
            Assert.False(town.IsCanMoveToNewLocation(stair, new FacilityLocation(0, 1)));

            GameApp.GameGui.OpenUI(EUiPanel.Formation);
            EngineHost.Frames(2);
            Assert.True(GameApp.GameGui.IsEdit);
            Assert.False(town.IsCanMoveToNewLocation(stair, new FacilityLocation(0, 1)));
            Assert.True(town.IsCanMoveToNewLocation(stair, new FacilityLocation(1, 1)));
        }

        [Fact]
        public void GraveStonesCountToThreeACellAndClearWithTheTroops()
        {
            Town town = StartWithTown(TownMessage());

            int before = GameObject.FindObjectsOfType<Transform>().Length;
            bool[] added = Enumerable.Range(0, 4).Select(i => town.AddGraveStone(1, 4, Vector3.zero)).ToArray();
            Assert.True(town.AddGraveStone(1, 5, Vector3.zero));
            int stones = GameObject.FindObjectsOfType<Transform>().Length - before;
            town.ResetMonstersObject();
            EngineHost.Frames(1);

            Assert.Equal(new[] { true, true, true, false }, added);
            Assert.Equal(5, stones);
            Assert.Equal(before, GameObject.FindObjectsOfType<Transform>().Length);
        }

        [Fact]
        public void EachCurrencyIsAddedCheckedSpentAndRefusedWhenShort()
        {
            Town town = StartWithTown(TownMessage());
            ECurrencyType[] all =
            {
                ECurrencyType.Crystal, ECurrencyType.Gold, ECurrencyType.Meat, ECurrencyType.Blood1, ECurrencyType.Blood2,
                ECurrencyType.Blood3, ECurrencyType.Blood4, ECurrencyType.Spirit, ECurrencyType.HeroPiece, ECurrencyType.Heart,
                ECurrencyType.SpeederBuilding1, ECurrencyType.SpeederBuilding2, ECurrencyType.SpeederBuilding3, ECurrencyType.Activity_Point,
            };
            foreach (ECurrencyType c in all)
            {
                town.AddResources(c, 10, false);
                Assert.True(town.IsEnoughCurrency(c, 10), c + " added");
                Assert.False(town.IsEnoughCurrency(c, 11), c + " over");
                Assert.False(town.ReductResources(c, 11), c + " refused");
                Assert.True(town.IsEnoughCurrency(c, 10), c + " kept after refusal");
                Assert.True(town.ReductResources(c, 4), c + " spent");
                Assert.True(town.IsEnoughCurrency(c, 6) && !town.IsEnoughCurrency(c, 7), c + " left");
            }
            Assert.False(town.ReductResources(ECurrencyType.Gold, -1));

            // Without a magic room, magic points are neither kept nor spendable.
            town.AddResources(ECurrencyType.Point, 5, false);
            Assert.Equal(0, town.PointNumber);
            Assert.False(town.ReductResources(ECurrencyType.Point, 1));

            common.Checksum sum = town.GenResourceCheckSum();
            Assert.Equal(new long[] { 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6 },
                new[] { sum.crystal, sum.gold, sum.meat, sum.blood1, sum.blood2, sum.blood3, sum.blood4, sum.spirit, sum.hero_piece, sum.heart, sum.activity_point });
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void StorageIsCappedAndAllottedFullestStoreFirst()
        {
            Town town = StartWithTown(TownMessage());
            Palace palace = town.Palace;
            Storage goldStorage = (Storage)town.GetFacilityByID(261);

            town.AddResources(ECurrencyType.Gold, 4500, false);
            Assert.Equal(new[] { 2000, 2500 }, new[] { palace.GoldStock, goldStorage.GoldStock });

            Assert.Equal(500, town.CollectGold(1000));
            Assert.Equal(5000, town.GoldStockTotal);
            Assert.Equal(new[] { 2000, 3000 }, new[] { palace.GoldStock, goldStorage.GoldStock });

            Assert.True(town.ReductResources(ECurrencyType.Gold, 4000));
            Assert.Equal(new[] { 500, 500 }, new[] { palace.GoldStock, goldStorage.GoldStock });

            town.AddResources(ECurrencyType.Meat, 9000, false);
            Assert.Equal(5000, town.MeatStockTotal);
            Assert.Equal(2000, palace.MeatStock);
            Assert.True(town.IsEnoughCurrencyPrecent(ECurrencyType.Meat, 1f));
        }

        [Fact]
        public void WorkerHutsFollowTheirBuildingAndUpgradingMinesStopProducing()
        {
            town.Town msg = TownMessage();
            msg.worker_dorms = new Dictionary<long, town.WorkerDorm> { { 262, new town.WorkerDorm { bid = 262, working_bid = 258, timestamp = 1999999999 } } };
            Town town = StartWithTown(msg);

            Assert.Equal(0, town.WorkerNumber);
            Assert.Equal(1, town.WorkerMaxNumber);
            Assert.Equal(262, town.GetWorkerIdFromFacilityId(258));
            Assert.Null(town.GetFreeWorkerHut());
            Assert.Equal(0, town.ProductGoldHour);
            Assert.Equal(200, town.ProductMeatHour);

            town.FreeWorker(258);
            town.CountWorker();
            Assert.Equal(1, town.WorkerNumber);
            Assert.Same(town.GetWorkerHut(262), town.GetFreeWorkerHut());
            Assert.Equal(0, town.GetWorkerIdFromFacilityId(258));
        }

        [Fact]
        public void ExperienceRaisesSeveralLevelsAtOnceAndTheCapStillNeedsExperience()
        {
            Town town = StartWithTown(TownMessage());

            town.AddExprince(260);

            Assert.Equal(3, town.PlayerLevel);
            Assert.Equal(10, town.ExpNumber);
            Assert.Equal(3, LocalSaved.Instance.PlayerLevel);
            UserTemplate top = UserTemplate.msTemplates.Values.OrderBy(t => t.Level).Last();
            Assert.True(top.Exp > 0);
            Assert.Equal(top.Exp, GameWorld.GetExpMaxByLevelUp(top.Level + 1));
            Assert.Empty(EngineHost.Exceptions);
        }

        private static List<BuildingProfile> Layout(Town town, int bid, int x, int y)
        {
            return town.Facilities.Values.Select(f => new BuildingProfile { bid = f.FacilityId, x = f.FacilityId == bid ? x : f.LocationRows, y = f.FacilityId == bid ? y : f.LocationColumns, level = f.FacilityTemplate.Level }).ToList();
        }

        [Fact]
        public void FormationsLoadValidateSaveUseCopyAndUnlock()
        {
            town.Town msg = TownMessage();
            msg.layout_ext = new town.LayoutExt { current = 0, profiles = new Dictionary<long, town.LayoutProfile> { { 1, new town.LayoutProfile { id = 1, layout = new Dictionary<long, town.BuildingProfile> { { 258, B(258, 1, 4, 1) } } } } } };
            List<SaveLayout.request> saved = new List<SaveLayout.request>();
            mServer.SetHandler(701, (data, offset) => { SaveLayout.request r = new SaveLayout.request(); r.init(data, offset); lock (saved) { saved.Add(r); } return null; });
            StartWithTown(msg);
            // Stairs two tiles wide, and the same town loaded again as on a reconnect.
            string sheet = File.ReadAllText(Path.Combine(EngineHost.ResourcesPath, "GameConfig", "FacilityTemplate.datasheet"));
            FacilityTemplate.msInstance.LoadDataSheet(sheet.Replace("12101\tStaircase\tStaircase\tStaircase\t121\t1\t2\t0\t1\t", "12101\tStaircase\tStaircase\tStaircase\t121\t1\t2\t0\t2\t"));
            Town town = GameApp.GameWorld.LoadPlayerTown(msg);
            FormationSystem formations = GameApp.FormationSystem;

            Assert.Equal(2, town.GetFacilityByID(377).FacilityTemplate.Tile);
            Assert.Equal(0, formations.CurrentUseID);
            Assert.Equal(2, formations.GetFormation(0)[263].level);
            Assert.Equal(4, formations.GetFormation(1)[258].y);
            Assert.Equal(FormationUseState.Using, formations.UseFormationState(0));
            Assert.Equal(FormationUseState.Uncomplete, formations.UseFormationState(1));

            Assert.True(formations.IsValidFormation(Layout(town, 258, 1, 4), true));
            Assert.False(formations.IsValidFormation(Layout(town, 258, 0, 1), true));
            Assert.False(formations.IsValidFormation(Layout(town, 633, 0, 4), false));
            Assert.False(formations.IsValidFormation(Layout(town, 258, 1, 4).Where(p => p.bid != 633).ToList(), true));
            Assert.True(formations.IsValidFormation(Layout(town, 258, 1, 4).Where(p => p.bid != 633).ToList(), false));

            formations.Save(0, Layout(town, 258, 0, 1));
            formations.Use(1);
            Assert.True(RunUntilRequest(703));
            Assert.Empty(saved);
            Assert.DoesNotContain(701, mServer.Requests);

            formations.Save(1, Layout(town, 258, 1, 4));
            Assert.True(EngineHost.RunUntil(() => saved.Count == 1, 60));
            Assert.Equal(1, saved[0].layout_id);
            Assert.Equal(2, saved[0].layout[263].level);
            Assert.Equal(4, saved[0].layout[258].y);
            Assert.Equal(1, formations.CurrentUseID);
            Assert.Equal(FormationUseState.Using, formations.UseFormationState(1));

            formations.CopyFormation(1, 2);
            Assert.True(EngineHost.RunUntil(() => saved.Count == 2, 60));
            Assert.Equal(2, saved[1].layout_id);
            Assert.Equal(FormationUseState.Complete, formations.UseFormationState(2));

            Assert.True(formations.IsUnlocked(0));
            Assert.False(formations.IsUnlocked(1));
            Assert.Equal(5, formations.UnlockLevel(1));
            Assert.True(formations.IsUnlockedOnlyOne());
        }

        [Fact]
        public void OnlineBattleSettlementPaysLootAndCountsLosses()
        {
            town.Town msg = TownMessage();
            msg.training = new town.TrainingProduce { troops = new List<common.Troop> { new common.Troop { troop_type = 1, count = 10 } } };
            Town town = StartWithTown(msg);
            MonsterTemplate goblin = MonsterTemplate.GetTemplate(11);
            town.ExpeditionsArmy.Add(new CombatUnit(ECombatUnitType.Monster, goblin, 10) { DeathCount = 4 });
            BattleSettlement settlement = town.StartForBattle(EBattleType.Online);
            settlement.AcquireGold = 300;
            settlement.AcquireMeat = 200;
            settlement.AttackBlood2 = 30;
            settlement.AttackMedal = 7;
            settlement.StarGrade = 2;
            GameApp.GameWorld.mEnemyTown = new Town();
            GameApp.BattleSystem.Context.MyTown = town;
            GameApp.AchievementSystem.mIsChanged = false;

            town.EndForBattle();

            Assert.Equal(6, town.Monsters[goblin.MonsterType]);
            Assert.Equal(6, town.MonsterPopula);
            Assert.Empty(town.ExpeditionsArmy);
            Assert.Equal(300, town.GoldStockTotal);
            Assert.Equal(200, town.MeatStockTotal);
            Assert.Equal(30, town.Blood2);
            Assert.Equal(7, town.Medal);
            Assert.Null(GameApp.GameWorld.mEnemyTown);
            Assert.True(GameApp.AchievementSystem.mIsChanged);
        }

        [Fact]
        public void MagicBeanHarvestShowsTheRewardsOfTheTask()
        {
            StartWithTown(TownMessage());
            MagicBeanHarvestController panel = (MagicBeanHarvestController)GameApp.GameGui.GetUI(EUiPanel.MagicBeansHavestTips);
            MagicBeanTask task = new MagicBeanTask(1, 0);
            task.listReward.Add(new MagicBeanGiftReward(20001, 5));
            task.listReward.Add(new MagicBeanGiftReward(30102, 1));
            GameApp.MagicBeanSystem.StartTask(task);

            GameApp.GameGui.OpenUI(EUiPanel.MagicBeansHavestTips);
            EngineHost.Frames(1);

            Assert.True(panel.Rewards[0].gameObject.activeSelf);
            Assert.True(panel.Rewards[1].gameObject.activeSelf);
            Assert.False(panel.Rewards[2].gameObject.activeSelf);
            Assert.Equal("Consumable_1", panel.RewardPlusFace[0].spriteName);
            Assert.Equal("5", panel.RewardValue[0].text);
            Assert.False(panel.RewardHeros[0].gameObject.activeSelf);
            Assert.Equal("Captain", panel.RewardHeros[1].spriteName);
            Assert.False(panel.RewardPlusFace[1].gameObject.activeSelf);
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
