// Stand-in for the Unity engine (not Unity): PlayerPrefs kept in PlayerPrefs.txt under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // File format: one "key<TAB>i|s<TAB>value" line per entry, with \\, \t and \n escaped.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Unload() { data = null; }

        static Dictionary<string, object> Data()
        {
            if (data != null) return data;
            data = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return data;
            foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[0]), value = Unescape(p[2]);
                int i;
                if (p[1] == "i" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) data[key] = i;
                else if (p[1] == "s") data[key] = value;
            }
            return data;
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else b.Append(c);
            }
            return b.ToString();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in Data())
            {
                bool isInt = kv.Value is int;
                string v = isInt ? ((int)kv.Value).ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
                lines.Add(Escape(kv.Key) + "\t" + (isInt ? "i" : "s") + "\t" + Escape(v));
            }
            File.WriteAllLines(FilePath, lines, new UTF8Encoding(false));
        }

        /// <summary>
        /// Each setter, and DeleteAll, writes the whole file at once in this stub, unlike Unity,
        /// where changes stay in memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Data()[key] = value; Save(); }
        public static void SetString(string key, string value) { Data()[key] = value ?? ""; Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Data().TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Data().TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void DeleteAll() { Data().Clear(); Save(); }
    }
}
