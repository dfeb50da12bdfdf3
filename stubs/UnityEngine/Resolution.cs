// Stand-in for UnityEngine.Resolution (the Unity engine is not available here).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }
}
