// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs: a working replacement for the prefs store.
// The real library obscures stored values against cheating; this one keeps them plain, in memory,
// and, when the host names a file, in that file so that they last across runs.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        /// <summary>Keeps the prefs in this file (null: in memory only) and reads what it holds.</summary>
        public static void Open(string path)
        {
            values.Clear();
            file = path;
            if (path != null && File.Exists(path))
                foreach (var line in File.ReadAllLines(path).Where(l => l.Contains('\t')))
                    values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        static void Set(string key, string value) { values[key] = value; Save(); }
        static string Get(string key) { return values.TryGetValue(key, out var v) ? v : null; }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static int GetInt(string key, int defaultValue = 0) { var v = Get(key); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key, float defaultValue = 0f) { var v = Get(key); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
        public static void SetBool(string key, bool value) { Set(key, value ? "1" : "0"); }
        public static bool GetBool(string key, bool defaultValue = false) { var v = Get(key); return v == null ? defaultValue : v == "1"; }

        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }
    }
}
