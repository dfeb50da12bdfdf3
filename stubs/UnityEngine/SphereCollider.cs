// Stand-in for UnityEngine.SphereCollider (the Unity engine is not available here).
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        // A sphere keeps its shape under rotation: its world box is the center plus the radius
        // scaled by the largest axis of the world scale.
        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return new Bounds(transform.TransformPoint(center), Vector3.one * (2 * r));
        }
    }
}
