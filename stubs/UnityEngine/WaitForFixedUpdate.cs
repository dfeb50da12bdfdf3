// Stand-in for UnityEngine.WaitForFixedUpdate (the Unity engine is not available here).
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction { }
}
