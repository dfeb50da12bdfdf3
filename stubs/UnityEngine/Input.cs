// Stand-in for UnityEngine.Input (the Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static Touch[] touchList = new Touch[0];
        internal static Vector3 mousePos, accel;
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pendingDown = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static Vector3 mousePosition { get { return mousePos; } }
        /// <summary>
        /// Only what the host set through SetAcceleration, zero after Reset, whereas Unity reads
        /// the device's accelerometer.
        /// </summary>
        public static Vector3 acceleration { get { return accel; } }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        internal static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown == held.Contains(key)) return;
            if (isDown) { held.Add(key); pendingDown.Add(key); } else { held.Remove(key); pendingUp.Add(key); }
        }

        // The presses and releases since the last frame are what GetKeyDown/GetKeyUp report during the next one.
        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            down.UnionWith(pendingDown); up.UnionWith(pendingUp);
            pendingDown.Clear(); pendingUp.Clear();
        }

        internal static void Reset()
        {
            touchList = new Touch[0]; mousePos = accel = Vector3.zero;
            held.Clear(); pendingDown.Clear(); pendingUp.Clear(); down.Clear(); up.Clear();
        }
    }
}
