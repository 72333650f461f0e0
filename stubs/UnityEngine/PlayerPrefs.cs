// Stand-in for UnityEngine.PlayerPrefs (Unity 4 API): key/value store kept in a file in persistentDataPath.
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
        static Dictionary<string, object> s_Values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null) Load();
                return s_Values;
            }
        }

        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        /// <summary>Writes the values to persistentDataPath/PlayerPrefs.txt (also done on every change).</summary>
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string val = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
            }
            try
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(FilePath(), sb.ToString(), new UTF8Encoding(false));
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: cannot write " + FilePath() + ": " + e.Message);
            }
        }

        static string FilePath() { return Path.Combine(Application.persistentDataPath, FileName); }

        internal static void Load()
        {
            s_Values = new Dictionary<string, object>();
            string path = FilePath();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                string val = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i":
                        int i;
                        if (int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) s_Values[key] = i;
                        break;
                    case "f":
                        float f;
                        if (float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) s_Values[key] = f;
                        break;
                    default:
                        s_Values[key] = val;
                        break;
                }
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        internal static void Reset() { s_Values = null; }
    }
}
