// Stand-in for UnityEngine.Handheld (the Unity engine is not available here).
namespace UnityEngine
{
    // The device does not shake here.
    public class Handheld
    {
        public static void Vibrate() { }
    }
}
