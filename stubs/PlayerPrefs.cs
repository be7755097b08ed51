// Stand-in for Unity's PlayerPrefs: the keys and values live in one plain text file, one
// "key=value" line each, written on every change. The setting UNITY_PLAYERPREFS names the file
// (default: PlayerPrefs.txt in the system's temp folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string _loadedFrom;
        private static Dictionary<string, string> _values;

        private static Dictionary<string, string> Values
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "PlayerPrefs.txt");
                }
                if (path != _loadedFrom)
                {
                    _loadedFrom = path;
                    _values = File.Exists(path)
                        ? File.ReadAllLines(path).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            // Each change rewrites the whole file at once, whereas Unity's PlayerPrefs keeps
            // changes in memory until Save is called or the game quits.
            Save();
        }

        private static void Save()
        {
            File.WriteAllLines(_loadedFrom, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;

        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetString(string key, string value) => Set(key, value);

        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
