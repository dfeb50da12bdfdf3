// Stand-in for UnityEngine.AndroidJavaRunnable (Unity's Java bridge): a C# body passed to Java as a Runnable.
namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();
}
