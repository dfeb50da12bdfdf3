// Stand-in for UnityEngine.Collision (the Unity engine is not available here).
namespace UnityEngine
{
    // What one collider hears of another: one contact at the middle of the overlap of their bounds.
    public class Collision
    {
        public ContactPoint[] contacts { get; private set; }

        internal Collision(Collider self, Collider other)
        {
            Bounds a = self.bounds, b = other.bounds;
            contacts = new ContactPoint[] { new ContactPoint((Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max)) * 0.5f) };
        }
    }
}
