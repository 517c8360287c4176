// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here); a JSON file at Engine.PlayerPrefsPath,
// written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine.Host;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly object _lock = new object();
        private static Dictionary<string, object> _values;
        private static string _loadedPath;

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, out object v) && v is long l ? (int)l : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get(key, out object v) && v is double d ? (float)d : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static void SetFloat(string key, float value) => Set(key, (double)value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Get(key, out _);

        public static void DeleteKey(string key)
        {
            lock (_lock)
            {
                if (Values().Remove(key))
                {
                    Save();
                }
            }
        }

        public static void Save()
        {
            lock (_lock)
            {
                File.WriteAllText(_loadedPath, JsonConvert.SerializeObject(Values(), Formatting.Indented));
            }
        }

        private static bool Get(string key, out object value)
        {
            lock (_lock)
            {
                return Values().TryGetValue(key, out value);
            }
        }

        private static void Set(string key, object value)
        {
            lock (_lock)
            {
                Values()[key] = value;
                // Each SetInt, SetFloat and SetString writes the whole file at once in this stub,
                // and so does DeleteKey; Unity keeps changes in memory until Save is called or the
                // application quits.
                Save();
            }
        }

        private static Dictionary<string, object> Values()
        {
            string path = Path.GetFullPath(Engine.PlayerPrefsPath);
            if (_values == null || _loadedPath != path)
            {
                _loadedPath = path;
                _values = File.Exists(path)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) ?? new Dictionary<string, object>()
                    : new Dictionary<string, object>();
            }
            return _values;
        }
    }
}
