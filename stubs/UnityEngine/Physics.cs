// Stand-in for UnityEngine.Physics (the Unity engine is not available here).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Plain physics on axis-aligned collider bounds: rays hit the nearest box, and each fixed
    // step reports the pairs that start or stop overlapping.
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2); // all but "Ignore Raycast"

        // Triggers are hit too, as with Unity 4's default "Raycasts Hit Triggers".
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)o;
                RaycastHit h;
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (RayBox(c, c.bounds, ray, found ? hitInfo.distance : distance, out h)) { hitInfo = h; found = true; }
            }
            return found;
        }

        // Slab test. A ray that starts inside a box does not hit it, as with Unity's convex colliders.
        internal static bool RayBox(Collider c, Bounds b, Ray ray, float distance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Vector3 o = ray.origin, d = ray.direction, min = b.min, max = b.max;
            float tIn = float.NegativeInfinity, tOut = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tIn) { tIn = t1; axis = i; }
                if (t2 < tOut) tOut = t2;
            }
            if (tIn > tOut || tIn < 0 || tIn > distance) return false;
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0 ? -1 : 1;
            hit = new RaycastHit(ray.GetPoint(tIn), n, tIn, c);
            return true;
        }

        struct Pair
        {
            public Collider a, b;
            public bool trigger;
        }

        class PairComparer : IEqualityComparer<Pair>
        {
            public bool Equals(Pair x, Pair y)
            {
                return (ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b)) || (ReferenceEquals(x.a, y.b) && ReferenceEquals(x.b, y.a));
            }
            public int GetHashCode(Pair p) { return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b); }
        }

        static HashSet<Pair> touching = new HashSet<Pair>(new PairComparer());

        static Physics() { Host.onReset += Reset; }
        internal static void Reset() { touching.Clear(); }

        // Called by the engine core after every fixed step. Unity reports a pair only when one side has a
        // Rigidbody; here any overlapping pair where one side is a trigger is reported (a runner
        // built by a host may have none), while OnCollisionEnter/Exit still needs a free rigidbody.
        internal static void Step()
        {
            List<Collider> cs = new List<Collider>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
                if (((Collider)o).Live) cs.Add((Collider)o);
            Bounds[] bs = new Bounds[cs.Count];
            int[] order = new int[cs.Count];
            for (int i = 0; i < cs.Count; i++) { bs[i] = cs[i].bounds; order[i] = i; }
            System.Array.Sort(order, (x, y) => bs[x].min.x.CompareTo(bs[y].min.x));

            HashSet<Pair> now = new HashSet<Pair>(new PairComparer());
            List<Pair> entered = new List<Pair>();
            for (int i = 0; i < order.Length; i++)
            {
                Bounds bi = bs[order[i]];
                for (int j = i + 1; j < order.Length && bs[order[j]].min.x <= bi.max.x; j++)
                {
                    Bounds bj = bs[order[j]];
                    if (bi.min.y > bj.max.y || bj.min.y > bi.max.y || bi.min.z > bj.max.z || bj.min.z > bi.max.z) continue;
                    Collider a = cs[order[i]], b = cs[order[j]];
                    if (a.gameObject == b.gameObject) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra && ra == rb) continue;
                    Pair p = new Pair { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                    if (!p.trigger && !IsFree(ra) && !IsFree(rb)) continue;
                    now.Add(p);
                    if (!touching.Contains(p)) entered.Add(p);
                }
            }
            List<Pair> left = new List<Pair>();
            foreach (Pair p in touching) if (!now.Contains(p)) left.Add(p);
            touching = now;

            foreach (Pair p in entered) Report(p, true);
            foreach (Pair p in left) Report(p, false);
        }

        static bool IsFree(Rigidbody r) { return r && !r.isKinematic; }

        // Only colliders still alive and enabled hear of it: Unity sends no exit for a collider
        // that was disabled, deactivated or destroyed.
        static void Report(Pair p, bool enter)
        {
            if (p.trigger)
            {
                string m = enter ? "OnTriggerEnter" : "OnTriggerExit";
                Send(p.a, m, p.b, p.b);
                Send(p.b, m, p.a, p.a);
            }
            else
            {
                string m = enter ? "OnCollisionEnter" : "OnCollisionExit";
                Send(p.a, m, new Collision(p.a, p.b), p.b);
                Send(p.b, m, new Collision(p.b, p.a), p.a);
            }
        }

        static void Send(Collider to, string method, object arg, Collider other)
        {
            if (!to.Live || !other.Live) return;
            to.gameObject.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody r = to.attachedRigidbody;
            if (r && r.gameObject != to.gameObject && to.Live && other.Live)
                r.gameObject.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
