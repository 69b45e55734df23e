using System.Collections.Generic;

namespace NG
{
    /// <summary>
    /// One guide sequence: what starts it and its nodes, run in order.
    /// </summary>
    public class LoadNode
    {
        public int LoadId;
        public LoadType LoadType;
        public EBuildingType BuildingType;
        public int BuldingLevel;
        public int PveLevel;
        // A free-room sequence waits until the town has a place for a building of this type.
        public bool IsFreeRooms;
        public EBuildingType FreeRoomsType;

        public List<Node> Nodes = new List<Node>();
    }
}
