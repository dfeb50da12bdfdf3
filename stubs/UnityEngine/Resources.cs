// Stand-in for UnityEngine.Resources (the Unity engine is not available here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Finds first what the host registered, then data files under <app folder>/Resources, then (for art and sound) a blank placeholder.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] dataExts = { ".txt", ".bytes", ".xml", ".json", ".csv" };

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
        internal static string Clean(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            path = Clean(path);
            Object o;
            if (registered.TryGetValue(path, out o) && o && systemTypeInstance.IsInstanceOfType(o)) return o;
            if (loaded.TryGetValue(path + "|" + systemTypeInstance.Name, out o) && o) return o;
            o = null;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in dataExts)
                {
                    string file = Path.Combine(Root, path + ext);
                    if (File.Exists(file)) { o = new TextAsset(File.ReadAllBytes(file)); break; }
                }
            // When nothing else is found, a texture, material or audio clip still comes back as an
            // empty placeholder, unlike Unity, which returns null for a path with no asset.
            if (o is null && (systemTypeInstance == typeof(Texture) || systemTypeInstance == typeof(Texture2D))) o = new Texture2D(2, 2);
            else if (o is null && systemTypeInstance == typeof(Material)) o = new Material((Shader)null);
            else if (o is null && systemTypeInstance == typeof(AudioClip)) o = new AudioClip();
            if (o is null) return null;
            o.name = Path.GetFileName(path);
            loaded[path + "|" + systemTypeInstance.Name] = o;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            path = Clean(path);
            string prefix = path.Length > 0 ? path + "/" : "";
            var names = new SortedSet<string>(StringComparer.Ordinal);
            foreach (var kv in registered)
                if (kv.Key.StartsWith(prefix, StringComparison.Ordinal) && kv.Value && systemTypeInstance.IsInstanceOfType(kv.Value)) names.Add(kv.Key);
            string dir = Path.Combine(Root, path);
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                    if (Array.IndexOf(dataExts, Path.GetExtension(f).ToLowerInvariant()) >= 0)
                        names.Add(prefix + Path.ChangeExtension(Path.GetRelativePath(dir, f), null).Replace('\\', '/'));
            var list = new List<Object>();
            foreach (string n in names) { Object o = Load(n, systemTypeInstance); if (o) list.Add(o); }
            return list.ToArray();
        }

        /// <summary>
        /// Unloads nothing here, unlike Unity, which frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
