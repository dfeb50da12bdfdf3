// Stand-in for UnityEngine.AsyncOperation (the Unity engine is not available here).
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction { }
}
