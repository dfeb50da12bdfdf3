// Stand-in for UnityEngine.Collider (the Unity engine is not available here).
namespace UnityEngine
{
    public class Collider : Component
    {
        bool mEnabled = true;
        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
        public bool isTrigger;

        // World-space axis-aligned bounds; each kind of collider gives its local box.
        public Bounds bounds { get { return WorldBounds(); } }

        internal virtual Bounds WorldBounds() { return WorldBox(transform, LocalBox()); }

        internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.one); }

        // The box around the 8 corners of a local box taken to world space.
        internal static Bounds WorldBox(Transform t, Bounds local)
        {
            Vector3 c = local.center, e = local.extents;
            Bounds b = new Bounds(t.TransformPoint(c - e), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(t.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
            return b;
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r) return r;
                }
                return null;
            }
        }

        internal bool Live { get { return this && mEnabled && gameObject.activeInHierarchy; } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Physics.RayBox(this, bounds, ray, distance, out hitInfo);
        }
    }
}
