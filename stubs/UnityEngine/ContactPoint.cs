// Stand-in for UnityEngine.ContactPoint (the Unity engine is not available here).
namespace UnityEngine
{
    public struct ContactPoint
    {
        Vector3 mPoint, mNormal;

        internal ContactPoint(Vector3 point, Vector3 normal) { mPoint = point; mNormal = normal; }

        public Vector3 point { get { return mPoint; } }
        public Vector3 normal { get { return mNormal; } }
    }
}
