// Stand-in for UnityEngine.MeshFilter (the Unity engine is not available here).
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }
}
