// Stand-in for UnityEngine.RaycastHit (the Unity engine is not available here).
namespace UnityEngine
{
    public struct RaycastHit
    {
        Vector3 mPoint, mNormal;
        float mDistance;
        Collider mCollider;

        internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
        {
            mPoint = point; mNormal = normal; mDistance = distance; mCollider = collider;
        }

        public Vector3 point { get { return mPoint; } }
        public Vector3 normal { get { return mNormal; } }
        public float distance { get { return mDistance; } }
        public Collider collider { get { return mCollider; } }
        public Transform transform { get { Rigidbody r = mCollider != null ? mCollider.attachedRigidbody : null; return r != null ? r.transform : mCollider != null ? mCollider.transform : null; } }
    }
}
