// Stand-in for UnityEngine.Rigidbody (the Unity engine is not available here).
namespace UnityEngine
{
    // Holds its values. Bodies are not moved: there is no integration, so a body added by
    // RequireComponent with Unity's defaults does not fall away. A force changes the velocity
    // of a free body as one fixed step of it would.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic, useGravity = true;
        public float mass = 1;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
        }
    }
}
