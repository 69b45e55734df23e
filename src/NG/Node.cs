using System.Collections.Generic;

namespace NG
{
    /// <summary>
    /// One resumable block of a guide sequence: its steps run in order.
    /// </summary>
    public class Node
    {
        public List<NodeChild> mChilds = new List<NodeChild>();

        public void Add(NodeChild child)
        {
            mChilds.Add(child);
        }
    }
}
