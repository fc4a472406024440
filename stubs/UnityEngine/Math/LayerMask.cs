// Part of the Unity engine stand-in: UnityEngine.LayerMask with a fixed layer table (Unity's built-ins plus the game's named layers).
namespace UnityEngine
{
    public struct LayerMask
    {
        // The game's own names ("b0".."b2": CatchTheSheepLevel1's ball rows) take indices the code does not use by
        // number (it uses 8 and 10..13 directly).
        static readonly string[] names = new string[32]
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "", "", "", "", "", "", "b0", "b1",
            "b2", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", ""
        };

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? names[layer] : ""; }
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < 32; i++) if (names[i] == layerName) return i;
            return -1;
        }
        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new System.ArgumentNullException("layerNames");
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l != -1) mask |= 1 << l;
            }
            return mask;
        }
    }
}
