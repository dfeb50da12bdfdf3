// Stand-in for UnityEngine.AudioClip (the Unity engine is not available here).
namespace UnityEngine
{
    // A clip is its name and length; no sound data is kept. Create is how a host makes one.
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            AudioClip c = new AudioClip();
            c.name = name;
            c.length = frequency > 0 ? (float)lengthSamples / frequency : 0;
            return c;
        }
    }
}
