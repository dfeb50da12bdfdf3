// Stand-in for UnityEngine.KeyCode (the Unity engine is not available here).
namespace UnityEngine
{
    // Unity's values; the mouse buttons follow Mouse0 (Mouse0 + 1, Mouse0 + 2).
    public enum KeyCode { Escape = 27, Mouse0 = 323 }
}
