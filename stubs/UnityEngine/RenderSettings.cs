// Stand-in for UnityEngine.RenderSettings (the Unity engine is not available here).
namespace UnityEngine
{
    // Holds the scene's fog settings, starting from Unity's defaults.
    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity;

        static RenderSettings() { Reset(); Host.onReset += Reset; }

        internal static void Reset() { fog = false; fogColor = new Color(0.5f, 0.5f, 0.5f, 1); fogDensity = 0.01f; }
    }
}
