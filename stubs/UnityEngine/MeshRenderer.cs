// Stand-in for UnityEngine.MeshRenderer (the Unity engine is not available here).
namespace UnityEngine
{
    public class MeshRenderer : Renderer { }
}
