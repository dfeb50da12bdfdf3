// Stand-in for UnityEngine.LayerMask (the Unity engine is not available here).
namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers, then the project's own from 8 up.
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Protect", "Coin", "Rope", "SpeedUp" };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return System.Array.IndexOf(names, layerName);
        }
    }
}
