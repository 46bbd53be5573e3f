// Stand-in for the Unity engine's PlayerPrefs: kept in memory, written by Save to PlayerPrefs.txt in
// persistentDataPath and read back from there on first use; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's PlayerPrefs, this stub has no SetFloat, GetFloat or DeleteAll. A float entry
    /// read from the file is still kept and written back by Save, but GetInt and GetString both
    /// give their default for it.
    /// </summary>
    public static class PlayerPrefs
    {
        public const string FileName = "PlayerPrefs.txt";

        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private static bool _loaded;

        private static string FilePath
        {
            get { return Path.Combine(Host.PersistentDataPath, FileName); }
        }

        internal static void Reload()
        {
            _values.Clear();
            _loaded = false;
        }

        // File format: one entry a line, "type<TAB>key<TAB>value", type i, f or s; key and value escaped
        // (\\, \t, \n, \r).
        private static void EnsureLoaded()
        {
            if (_loaded)
            {
                return;
            }
            _loaded = true;
            _values.Clear();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i":
                        int i;
                        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                        {
                            _values[key] = i;
                        }
                        break;
                    case "f":
                        float f;
                        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                        {
                            _values[key] = f;
                        }
                        break;
                    case "s":
                        _values[key] = value;
                        break;
                }
            }
        }

        public static void Save()
        {
            EnsureLoaded();
            StringBuilder sb = new StringBuilder();
            List<string> keys = new List<string>(_values.Keys);
            keys.Sort(StringComparer.Ordinal);
            foreach (string key in keys)
            {
                object value = _values[key];
                string type = value is int ? "i" : value is float ? "f" : "s";
                string text = value is float ? ((float)value).ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            Directory.CreateDirectory(Host.PersistentDataPath);
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }

        public static bool HasKey(string key)
        {
            EnsureLoaded();
            return key != null && _values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            EnsureLoaded();
            if (key != null)
            {
                _values.Remove(key);
            }
        }

        public static void SetInt(string key, int value)
        {
            EnsureLoaded();
            _values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            EnsureLoaded();
            _values[key] = value ?? "";
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            EnsureLoaded();
            object value;
            return key != null && _values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            EnsureLoaded();
            object value;
            return key != null && _values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
