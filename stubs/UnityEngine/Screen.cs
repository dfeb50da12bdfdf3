// Stand-in for UnityEngine.Screen (the Unity engine is not available here).
namespace UnityEngine
{
    public static class Screen
    {
        internal static int w = 640, h = 1136;

        public static int width { get { return w; } }
        public static int height { get { return h; } }
        public static Resolution currentResolution { get { return new Resolution { width = w, height = h }; } }
    }
}
