// Stand-in for UnityEngine.RuntimePlatform (the Unity engine is not available here).
namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
}
