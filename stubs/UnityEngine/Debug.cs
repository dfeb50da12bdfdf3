// Stand-in for UnityEngine.Debug (the Unity engine is not available here).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }

        static void Write(string kind, object message)
        {
            if (Host.verbose) Console.WriteLine(kind + (message ?? "Null"));
        }
    }
}
