// Stand-in for the Unity engine: host helpers for physics (the layer name table that LayerMask reads).
using UnityEngine;

namespace UnityStandIn
{
    public static class Layers
    {
        static readonly string[] s_Names = new string[32];

        static Layers() { ResetState(); }

        /// <summary>Names layer <paramref name="index"/> (0..31), as the project's tag and layer settings do.</summary>
        public static void Define(int index, string name) { s_Names[index] = name ?? ""; }

        internal static string Name(int index) { return index >= 0 && index < 32 ? s_Names[index] : ""; }

        internal static int Index(string name)
        {
            if (string.IsNullOrEmpty(name)) return -1;
            for (int i = 0; i < 32; i++) if (s_Names[i] == name) return i;
            return -1;
        }

        // Forgets the host's names; Unity's built-in layers stay.
        internal static void ResetState()
        {
            for (int i = 0; i < 32; i++) s_Names[i] = "";
            s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI";
        }
    }
}
