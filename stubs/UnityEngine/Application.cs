// Stand-in for UnityEngine.Application (the Unity engine is not available here).
using System;

namespace UnityEngine
{
    public static class Application
    {
        internal static RuntimePlatform plat = RuntimePlatform.Android;
        internal static string levelName = "";

        public static RuntimePlatform platform { get { return plat; } }
        public static bool isPlaying { get { return !Host.editMode; } }
        public static string persistentDataPath { get { System.IO.Directory.CreateDirectory(Host.persistentDataPath); return Host.persistentDataPath; } }

        /// <summary>
        /// Only the name is recorded, and nothing is loaded or destroyed; Unity replaces the
        /// current scene with the named one.
        /// </summary>
        public static void LoadLevel(string name) { Host.pendingLevel = name; Host.loadedLevels.Add(name); }
        public static void LoadLevel(int index) { LoadLevel(index >= 0 && index < Host.sceneNames.Count ? Host.sceneNames[index] : "Level" + index); }
        public static void Quit() { Host.quitRequested = true; }
    }
}
