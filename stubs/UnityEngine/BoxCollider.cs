// Stand-in for UnityEngine.BoxCollider (the Unity engine is not available here).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Bounds LocalBox() { return new Bounds(center, size); }
    }
}
