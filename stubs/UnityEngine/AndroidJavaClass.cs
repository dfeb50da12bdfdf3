// Stand-in for UnityEngine.AndroidJavaClass (Unity's Java bridge): a Java class, here a registered C# stand-in in stubs/Java.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(JavaStandIns.JavaRegistry.Find(className), null) { }
    }
}
