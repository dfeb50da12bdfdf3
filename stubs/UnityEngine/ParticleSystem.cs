// Stand-in for UnityEngine.ParticleSystem (the Unity engine is not available here).
namespace UnityEngine
{
    // Holds its settings; no particles are made.
    public class ParticleSystem : Component
    {
        public float duration = 5;
        public bool loop = true;
    }
}
