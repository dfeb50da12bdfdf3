// Stand-in for UnityEngine.AudioClip (the Unity engine is not available here).
namespace UnityEngine
{
    // A clip is its name and length; no sound data is kept.
    public class AudioClip : Object
    {
        public float length;
    }
}
