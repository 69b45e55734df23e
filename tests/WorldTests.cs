using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules of the player's town as the server stand-in sends it: row 0 holds the palace
    /// (2 tiles), the gold and meat mines, the meat and gold storages, a worker hut and a stair;
    /// row 1 a stair, a worker hut, the magic bean's room, the barracks (2 tiles), the hero throne
    /// and two free rooms.
    /// </summary>
    public class WorldTests : IDisposable
    {
        private readonly TestGame mGame = new TestGame();
        private readonly Town mTown;

        public WorldTests()
        {
            mTown = mGame.StartToTown();
        }

        public void Dispose()
        {
            mGame.Dispose();
        }

        [Fact]
        public void TownLoadsItsFacilitiesRoomsAndCounts()
        {
            Town town = mTown;
            Assert.True(town.mIsInitOver);
            Assert.Equal(11, town.Facilities.Count);
            Assert.Equal(2, town.RowsNumber);
            Assert.Equal(8, town.ColumnsNumber);
            Assert.IsType<Palace>(town.GetFacilityByID(257));
            Assert.IsType<Mine>(town.GetFacilityByID(258));
            Assert.IsType<Storage>(town.GetFacilityByID(260));
            Assert.IsType<WorkerHut>(town.GetFacilityByID(262));
            Assert.IsType<Barracks>(town.GetFacilityByID(263));
            Assert.Equal(2, town.PalaceLevel);
            Assert.Equal(257, town.GetRoomByLocation(0, 1).Floor);
            Assert.Equal(263, town.GetRoomByLocation(1, 4).Floor);
            Assert.Equal(0, town.GetRoomByLocation(1, 6).Floor);
            Assert.Equal(7000, town.GoldMax);
            Assert.Equal(7000, town.MeatMax);
            Assert.Equal(2, town.WorkerMaxNumber);
            Assert.Equal(200, town.ProductGoldHour);
            Assert.Equal(200, town.ProductMeatHour);
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void BornRoomsAreOnlyFreeRunsOfTwoAndMovesAreCheckedAgainstRoomsEdgesAndStairs()
        {
            Town town = mTown;
            Assert.Equal(new[] { "1,6", "1,7" }, town.CanBornRooms().Select(r => r.Rows + "," + r.Columns));
            Facility mine = town.GetFacilityByID(258);
            Facility barracks = town.GetFacilityByID(263);
            Facility stair = town.GetFacilityByID(633);

            Assert.True(town.IsCanMoveToNewLocation(mine, new FacilityLocation(1, 6)));
            Assert.True(town.IsCanMoveToNewLocation(mine, new FacilityLocation(0, 2)));
            Assert.True(town.IsCanMoveToNewLocation(barracks, new FacilityLocation(1, 6)));
            Assert.False(town.IsCanMoveToNewLocation(mine, new FacilityLocation(1, 3)));
            Assert.False(town.IsCanMoveToNewLocation(mine, new FacilityLocation(1, 2)));
            Assert.False(town.IsCanMoveToNewLocation(barracks, new FacilityLocation(1, 7)));
            Assert.False(town.IsCanMoveToNewLocation(mine, new FacilityLocation(2, 0)));
            // A stair keeps to its row.
            Assert.True(town.IsCanMoveToNewLocation(stair, new FacilityLocation(1, 6)));
            Assert.False(town.IsCanMoveToNewLocation(stair, new FacilityLocation(0, 1)));
        }

        [Fact]
        public void GraveStonesCountToThreeACellAndClearWithTheTroops()
        {
            Town town = mTown;

            // Every death puts up a stone; a cell counts up to three.
            Func<int> stones = () => GameObject.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Tombstone"));
            bool[] added = Enumerable.Range(0, 4).Select(i => town.AddGraveStone(1, 6, Vector3.zero)).ToArray();
            Assert.True(town.AddGraveStone(1, 7, Vector3.zero));
            Assert.Equal(new[] { true, true, true, false }, added);
            Assert.Equal(5, stones());
            town.ResetMonstersObject();
            EngineHost.Frames(1);
            Assert.Equal(0, stones());
        }

        [Fact]
        public void EachCurrencyIsAddedCheckedSpentAndRefusedWhenShort()
        {
            Town town = mTown;
            ECurrencyType[] all =
            {
                ECurrencyType.Crystal, ECurrencyType.Gold, ECurrencyType.Meat, ECurrencyType.Blood1, ECurrencyType.Blood2,
                ECurrencyType.Blood3, ECurrencyType.Blood4, ECurrencyType.Spirit, ECurrencyType.HeroPiece, ECurrencyType.Heart,
                ECurrencyType.SpeederBuilding1, ECurrencyType.SpeederBuilding2, ECurrencyType.SpeederBuilding3, ECurrencyType.Activity_Point,
            };
            foreach (ECurrencyType c in all)
            {
                int n = Enumerable.Range(0, 5000).First(i => !town.IsEnoughCurrency(c, i + 1)) + 10;
                town.AddResources(c, 10, false);
                Assert.True(town.IsEnoughCurrency(c, n), c + " added");
                Assert.False(town.IsEnoughCurrency(c, n + 1), c + " over");
                Assert.False(town.ReductResources(c, n + 1), c + " refused");
                Assert.True(town.IsEnoughCurrency(c, n), c + " kept after refusal");
                Assert.True(town.ReductResources(c, 4), c + " spent");
                Assert.True(town.IsEnoughCurrency(c, n - 4) && !town.IsEnoughCurrency(c, n - 3), c + " left");
            }
            Assert.False(town.ReductResources(ECurrencyType.Gold, -1));

            // Without a magic room, magic points are neither kept nor spendable.
            town.AddResources(ECurrencyType.Point, 5, false);
            Assert.Equal(0, town.PointNumber);
            Assert.False(town.ReductResources(ECurrencyType.Point, 1));

            // The server's currencies (crystal 500, gold 1500, meat 1200, blood1 20, heart 5), each 6 more.
            SprotoType.common.Checksum sum = town.GenResourceCheckSum();
            Assert.Equal(new long[] { 506, 1506, 1206, 26, 6, 6, 6, 6, 6, 11, 6 },
                new[] { sum.crystal, sum.gold, sum.meat, sum.blood1, sum.blood2, sum.blood3, sum.blood4, sum.spirit, sum.hero_piece, sum.heart, sum.activity_point });
            Assert.Empty(EngineHost.Exceptions);
        }

        [Fact]
        public void StorageIsCappedAndAllottedFullestStoreFirst()
        {
            Town town = mTown;
            Palace palace = town.Palace;
            Storage goldStorage = (Storage)town.GetFacilityByID(261);
            Assert.Equal(new[] { 750, 750 }, new[] { palace.GoldStock, goldStorage.GoldStock });

            town.AddResources(ECurrencyType.Gold, 4500, false);
            Assert.Equal(new[] { 3000, 3000 }, new[] { palace.GoldStock, goldStorage.GoldStock });

            Assert.Equal(1000, town.CollectGold(2000));
            Assert.Equal(7000, town.GoldStockTotal);
            Assert.Equal(new[] { 4000, 3000 }, new[] { palace.GoldStock, goldStorage.GoldStock });

            Assert.True(town.ReductResources(ECurrencyType.Gold, 6000));
            Assert.Equal(new[] { 500, 500 }, new[] { palace.GoldStock, goldStorage.GoldStock });

            town.AddResources(ECurrencyType.Meat, 9000, false);
            Assert.Equal(7000, town.MeatStockTotal);
            Assert.Equal(4000, palace.MeatStock);
            Assert.True(town.IsEnoughCurrencyPrecent(ECurrencyType.Meat, 1f));
        }

        [Fact]
        public void ExperienceRaisesSeveralLevelsAtOnceAndTheCapStillNeedsExperience()
        {
            Town town = mTown;

            // Level 3 with 120 of its 250: 535 more raise it to 5 with 5 left.
            town.AddExprince(535);

            Assert.Equal(5, town.PlayerLevel);
            Assert.Equal(5, town.ExpNumber);
            Assert.Equal(5, LocalSaved.Instance.PlayerLevel);
            UserTemplate top = UserTemplate.msTemplates.Values.OrderBy(t => t.Level).Last();
            Assert.True(top.Exp > 0);
            Assert.Equal(top.Exp, GameWorld.GetExpMaxByLevelUp(top.Level + 1));
            Assert.Empty(EngineHost.Exceptions);
        }
    }
}
