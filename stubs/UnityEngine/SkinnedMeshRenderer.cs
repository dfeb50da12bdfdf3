// Stand-in for UnityEngine.SkinnedMeshRenderer (the Unity engine is not available here).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
    }
}
