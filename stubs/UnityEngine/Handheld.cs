// Stand-in for UnityEngine.Handheld (the Unity engine is not available here).
namespace UnityEngine
{
    // The device does not shake here; vibrations are counted so a host can see them.
    public class Handheld
    {
        public static int vibrateCount { get; private set; }

        public static void Vibrate() { vibrateCount++; }

        static Handheld() { Host.onReset += Reset; }
        internal static void Reset() { vibrateCount = 0; }
    }
}
