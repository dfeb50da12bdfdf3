// Stand-in for UnityEngine.MeshFilter (the Unity engine is not available here).
namespace UnityEngine
{
    // No mesh data is kept here.
    public class MeshFilter : Component { }
}
