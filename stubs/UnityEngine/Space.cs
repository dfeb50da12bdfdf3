// Stand-in for UnityEngine.Space (the Unity engine is not available here).
namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }
}
