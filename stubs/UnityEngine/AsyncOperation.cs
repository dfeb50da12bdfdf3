// Stand-in for UnityEngine.AsyncOperation (the Unity engine is not available here).
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }
}
