// Stand-in for UnityEngine.AnimationClip (the Unity engine is not available here).
namespace UnityEngine
{
    // A clip is its name, length and wrap mode; the length is settable so a host can build clips.
    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
    }
}
