// Stand-in for UnityEngine's LayerMask: a bit per layer; layer names are the built-in ones plus any the game asks for.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> msNames = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
        };

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        /// <summary>The built-in layers by their numbers; any other name gets the next free user layer (8 to 31).</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = msNames.IndexOf(layerName);
            if (i >= 0) return i;
            if (msNames.Count >= 32) return -1;
            msNames.Add(layerName);
            return msNames.Count - 1;
        }

        /// <summary>Names a user layer, as the project's layer settings do.</summary>
        public static void SetName(int layer, string layerName)
        {
            int old = msNames.IndexOf(layerName);
            if (old >= 8) msNames[old] = "";
            while (msNames.Count <= layer) msNames.Add("");
            msNames[layer] = layerName;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < msNames.Count ? msNames[layer] : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
