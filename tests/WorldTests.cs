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
    }
}
