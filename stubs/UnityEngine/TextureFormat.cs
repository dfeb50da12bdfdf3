// Stand-in for UnityEngine.TextureFormat (the Unity engine is not available here).
namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
}
