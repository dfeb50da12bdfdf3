// Stand-in for UnityEngine.AudioSource (the Unity engine is not available here).
namespace UnityEngine
{
    // Holds its state; a sound plays for its clip length in real time, a looping one until
    // stopped. Nothing is heard.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        float startedAt;
        bool playing;

        public bool isPlaying
        {
            get
            {
                if (playing && !loop && (clip == null || Time.realtimeSinceStartup - startedAt >= clip.length)) playing = false;
                return playing;
            }
        }

        public void Play() { startedAt = Time.realtimeSinceStartup; playing = clip != null; }

        public void Stop() { playing = false; }

        // A one-shot plays beside the source's own clip and leaves no state.
        public void PlayOneShot(AudioClip clip) { }
    }
}
