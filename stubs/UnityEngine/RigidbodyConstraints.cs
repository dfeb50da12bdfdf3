// Stand-in for UnityEngine.RigidbodyConstraints (the Unity engine is not available here).
namespace UnityEngine
{
    [System.Flags]
    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112 }
}
