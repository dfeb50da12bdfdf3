// Stand-in for UnityEngine.ContactPoint (the Unity engine is not available here).
namespace UnityEngine
{
    public struct ContactPoint
    {
        Vector3 mPoint;

        internal ContactPoint(Vector3 point) { mPoint = point; }

        public Vector3 point { get { return mPoint; } }
    }
}
