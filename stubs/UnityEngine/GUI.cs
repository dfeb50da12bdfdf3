// Stand-in for UnityEngine.GUI (the Unity engine is not available here).
namespace UnityEngine
{
    // Immediate-mode drawing draws nothing here; the tint is held.
    public class GUI
    {
        public static Color color = Color.white;

        public static void DrawTexture(Rect position, Texture image) { }

        static GUI() { Host.onReset += Reset; }
        internal static void Reset() { color = Color.white; }
    }
}
