// Stand-in for UnityEngine.Texture (the Unity engine is not available here).
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}
