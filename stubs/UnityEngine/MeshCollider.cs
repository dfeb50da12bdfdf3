// Stand-in for UnityEngine.MeshCollider (the Unity engine is not available here).
namespace UnityEngine
{
    // No mesh data is kept here: its bounds are those of a unit box through its transform.
    public class MeshCollider : Collider { }
}
