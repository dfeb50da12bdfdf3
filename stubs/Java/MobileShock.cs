// Stand-in for the Java class the game names ".MobileShock" (vibration): nothing shakes here; the calls are kept in JavaLog.calls.
namespace JavaStandIns
{
    public class MobileShock
    {
        public static void Shake(long milliseconds) { }
        public static void StopShake(long milliseconds) { }
    }
}
