// Stand-in for UnityEngine.Time (the Unity engine is not available here).
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, fixedTimeD, realD;
        internal static float dt;
        internal static bool inFixed;
        const float fixedDt = 0.02f; // Unity's default fixed timestep

        public static float time { get { return (float)(inFixed ? fixedTimeD : timeD); } }
        public static float deltaTime { get { return inFixed ? fixedDt : dt; } }
        /// <summary>
        /// Fixed at 0.02 here, with no setter; in Unity, fixedDeltaTime can be assigned.
        /// </summary>
        public static float fixedDeltaTime { get { return fixedDt; } }
        public static float realtimeSinceStartup { get { return (float)realD; } }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = fixedTimeD = realD = 0; dt = 0f; inFixed = false; frameCount = 0;
        }
    }
}
