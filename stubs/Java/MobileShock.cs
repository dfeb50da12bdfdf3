// Stand-in for the Java class the game names ".MobileShock" (vibration): holds whether the phone is vibrating.
using UnityEngine;

namespace JavaStandIns
{
    public class MobileShock
    {
        public static bool vibrating;

        static MobileShock() { Host.onReset += () => vibrating = false; }

        public static void Shake(long milliseconds) { vibrating = true; }
        public static void StopShake(long milliseconds) { vibrating = false; }
    }
}
