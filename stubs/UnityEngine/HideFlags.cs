// Stand-in for UnityEngine.HideFlags (the Unity engine is not available here).
namespace UnityEngine
{
    [System.Flags]
    public enum HideFlags { None = 0, DontSave = 52 }
}
