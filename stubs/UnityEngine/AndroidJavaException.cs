// Stand-in for UnityEngine.AndroidJavaException: what the Java bridge throws when Java throws (no class, no method, ...).
namespace UnityEngine
{
    public sealed class AndroidJavaException : System.Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }
}
