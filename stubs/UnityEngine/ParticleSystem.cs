// Stand-in for UnityEngine.ParticleSystem (the Unity engine is not available here).
namespace UnityEngine
{
    // Holds its settings; no particles are made. A non-looping system plays for its duration.
    public class ParticleSystem : Component
    {
        public float duration = 5;
        public bool loop = true;
        float startedAt;
        bool playing;

        public bool isPlaying
        {
            get
            {
                if (playing && !loop && Time.time - startedAt >= duration) playing = false;
                return playing;
            }
        }

        public void Play() { if (!isPlaying) { playing = true; startedAt = Time.time; } }
        public void Stop() { playing = false; }
    }
}
