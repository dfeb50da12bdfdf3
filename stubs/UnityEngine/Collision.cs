// Stand-in for UnityEngine.Collision (the Unity engine is not available here).
namespace UnityEngine
{
    // What one collider hears of another: the other side, and one contact at the middle of the
    // overlap of their bounds, its normal along the axis of least overlap pointing at this side.
    public class Collision
    {
        public Collider collider { get; private set; }
        public ContactPoint[] contacts { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { Rigidbody r = collider.attachedRigidbody; return r ? r.transform : collider.transform; } }

        internal Collision(Collider self, Collider other)
        {
            collider = other;
            Bounds a = self.bounds, b = other.bounds;
            Vector3 min = Vector3.Max(a.min, b.min), max = Vector3.Min(a.max, b.max), n = Vector3.zero;
            int axis = 0;
            for (int i = 1; i < 3; i++) if (max[i] - min[i] < max[axis] - min[axis]) axis = i;
            n[axis] = a.center[axis] >= b.center[axis] ? 1 : -1;
            contacts = new ContactPoint[] { new ContactPoint((min + max) * 0.5f, n) };
        }
    }
}
