// Stand-in for UnityEngine.PlayerPrefs (the Unity engine is not available here).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Kept in a file under Application.persistentDataPath, written on every change, so values outlive the program.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        static string FilePath { get { return Path.Combine(Host.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, string> Data
        {
            get { if (prefs == null) Load(); return prefs; }
        }

        internal static void Load()
        {
            prefs = new Dictionary<string, string>();
            try
            {
                if (File.Exists(FilePath)) prefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? prefs;
            }
            catch (System.Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Host.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }

        static string Get(string key, char type) { string v; return Data.TryGetValue(key, out v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null; }
        /// <summary>
        /// Writes the file on every set, unlike Unity, which writes to disk only on Save or when
        /// the application quits.
        /// </summary>
        static void Set(string key, char type, string value) { Data[key] = type + value; Save(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
    }
}
