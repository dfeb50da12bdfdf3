// Stand-in for UnityEngine.YieldInstruction (the Unity engine is not available here).
namespace UnityEngine
{
    public class YieldInstruction { }
}
