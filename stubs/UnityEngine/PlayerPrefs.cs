// Stand-in for UnityEngine.PlayerPrefs: kept in memory; Save writes the file that the host names.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        /// Host-facing: the file that Save writes; null writes none.
        public static string FilePath;

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static void DeleteAll() { prefs.Clear(); }

        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }

        // One line a key: type letter, key and value, separated by tabs.
        public static void Save()
        {
            // Unity also writes prefs to disk on quit by itself; here nothing is written except
            // through this call, and nothing at all while FilePath is null.
            if (FilePath == null) return;
            var lines = new List<string>();
            foreach (var p in prefs)
            {
                string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                lines.Add(type + "\t" + p.Key + "\t" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(FilePath, lines);
        }

        /// Host-facing: names the file and reads it where it exists.
        public static void Load(string path)
        {
            FilePath = path;
            prefs.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Split('\t');
                if (f.Length != 3) continue;
                if (f[0] == "i") prefs[f[1]] = int.Parse(f[2], CultureInfo.InvariantCulture);
                else if (f[0] == "f") prefs[f[1]] = float.Parse(f[2], CultureInfo.InvariantCulture);
                else prefs[f[1]] = f[2];
            }
        }
    }
}
