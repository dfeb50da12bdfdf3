// Stand-in for UnityEngine.Time (the Unity engine is not available here).
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, fixedTimeD, realD, levelLoadD;
        internal static float dt, unscaledDt;
        internal static bool inFixed;
        static float fixedDt = 0.02f, scale = 1f;

        public static float time { get { return (float)(inFixed ? fixedTimeD : timeD); } }
        public static float fixedTime { get { return (float)fixedTimeD; } }
        public static float deltaTime { get { return inFixed ? fixedDt : dt; } }
        public static float unscaledDeltaTime { get { return unscaledDt; } }
        public static float fixedDeltaTime { get { return fixedDt; } set { fixedDt = value > 0.0001f ? value : 0.0001f; } }
        public static float realtimeSinceStartup { get { return (float)realD; } }
        public static float timeSinceLevelLoad { get { return (float)(timeD - levelLoadD); } }
        public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = fixedTimeD = realD = levelLoadD = 0; dt = unscaledDt = 0f; inFixed = false;
            fixedDt = 0.02f; scale = 1f; frameCount = 0;
        }
    }
}
