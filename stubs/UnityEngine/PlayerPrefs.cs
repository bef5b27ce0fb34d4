// Stand-in for UnityEngine.PlayerPrefs: real key/value store kept in a file under Application.persistentDataPath (written by Save and on quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetFloat(string key, float value) { values[key] = value; }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static void SetString(string key, string value) { values[key] = value ?? ""; }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void DeleteKey(string key) { values.Remove(key); }

        public static void DeleteAll() { values.Clear(); }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in values)
            {
                string type, text;
                if (kv.Value is int i) { type = "i"; text = i.ToString(CultureInfo.InvariantCulture); }
                else if (kv.Value is float f) { type = "f"; text = f.ToString("R", CultureInfo.InvariantCulture); }
                else { type = "s"; text = (string)kv.Value; }
                sb.Append(type).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(text)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), sb.ToString());
        }

        // Reads the store back from the file in Application.persistentDataPath (called by Engine.NewScene).
        internal static void Load()
        {
            values.Clear();
            string path = Path.Combine(Application.persistentDataPath, FileName);
            if (!File.Exists(path))
                return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                string key = Uri.UnescapeDataString(parts[1]), text = Uri.UnescapeDataString(parts[2]);
                if (parts[0] == "i")
                    values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                else if (parts[0] == "f")
                    values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                else
                    values[key] = text;
            }
        }
    }
}
