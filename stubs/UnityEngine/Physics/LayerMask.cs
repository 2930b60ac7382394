// Stand-in for UnityEngine.LayerMask and SortingLayer, with ProjectSettings: where the host registers the project's layer names.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_Names = NewLayerNames();

        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < s_Names.Length; i++)
            {
                if (s_Names[i] != null && s_Names[i] == layerName)
                    return i;
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null)
                return 0;
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                    mask |= 1 << layer;
            }
            return mask;
        }

        internal static void SetName(int layer, string name)
        {
            s_Names[layer] = name;
        }

        private static string[] NewLayerNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }
    }

    public struct SortingLayer
    {
        private static readonly List<string> s_Names = new List<string> { "Default" };

        /// <summary>
        /// This stub gives the name's position in its list, and 0 for a name it does not hold.
        /// Unity gives the layer's unique ID, which is not its place in the sorting order.
        /// </summary>
        public static int NameToID(string name)
        {
            int index = s_Names.IndexOf(name);
            return index < 0 ? 0 : index;
        }

        internal static void Add(string name)
        {
            if (!s_Names.Contains(name))
                s_Names.Add(name);
        }
    }

    // Host side: the Tags and Layers settings of the project, registered once at start (they survive Engine.Reset).
    public static class ProjectSettings
    {
        public static void AddLayer(int index, string name)
        {
            if (index < 0 || index > 31)
                throw new System.ArgumentOutOfRangeException(nameof(index));
            LayerMask.SetName(index, name);
        }

        public static void AddSortingLayer(string name)
        {
            SortingLayer.Add(name);
        }
    }
}
