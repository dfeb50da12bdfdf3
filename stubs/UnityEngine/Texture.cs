// Stand-in for UnityEngine.Texture (the Unity engine is not available here).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
}
