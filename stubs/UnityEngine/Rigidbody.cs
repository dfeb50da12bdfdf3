// Stand-in for UnityEngine.Rigidbody (the Unity engine is not available here).
namespace UnityEngine
{
    // Holds its values. Bodies are not moved: there is no integration, so a body added by
    // RequireComponent with Unity's defaults does not fall away, and a force changes nothing.
    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public float mass = 1;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force) { }
    }
}
