// Stand-in for the Unity engine: PlayerPrefs (in memory; Save writes a file under Application.persistentDataPath, the first read loads it).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps values in a dictionary that is loaded from a JSON file on first access. Save writes
    /// every entry tagged with its type, and each getter returns its default when the key is
    /// missing or holds another type.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FILE_NAME = "PlayerPrefs.json";
        static Dictionary<string, object> _values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, FILE_NAME); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var e in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)))
                        _values[e.Key] = e.Value[0] == "i" ? int.Parse(e.Value[1], CultureInfo.InvariantCulture)
                            : e.Value[0] == "f" ? float.Parse(e.Value[1], CultureInfo.InvariantCulture) : (object)e.Value[1];
                return _values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { _values = new Dictionary<string, object>(); }

        public static void Save()
        {
            var data = new Dictionary<string, string[]>();
            foreach (var e in Values)
                data[e.Key] = e.Value is int i ? new[] { "i", i.ToString(CultureInfo.InvariantCulture) }
                    : e.Value is float f ? new[] { "f", f.ToString("R", CultureInfo.InvariantCulture) } : new[] { "s", (string)e.Value };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
        }

        /// Forgets the memory so the next read loads the saved file, as after a restart (stand-in only).
        internal static void ClearMemory() { _values = null; }
    }
}
