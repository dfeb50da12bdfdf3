// Stand-in for UnityEngine.Time (the Unity engine is not available here).
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, fixedTimeD, realD;
        internal static float dt, unscaledDt;
        internal static bool inFixed;
        static float fixedDt = 0.02f, scale = 1f;

        public static float time { get { return (float)(inFixed ? fixedTimeD : timeD); } }
        public static float deltaTime { get { return inFixed ? fixedDt : dt; } }
        public static float fixedDeltaTime { get { return fixedDt; } set { fixedDt = value > 0.0001f ? value : 0.0001f; } }
        public static float realtimeSinceStartup { get { return (float)realD; } }
        public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = fixedTimeD = realD = 0; dt = unscaledDt = 0f; inFixed = false;
            fixedDt = 0.02f; scale = 1f; frameCount = 0;
        }
    }
}
