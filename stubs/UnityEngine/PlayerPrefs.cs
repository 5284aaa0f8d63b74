// A stand-in for the Unity engine: only the members the game, the start and the tests call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
namespace UnityEngine
{
    // Saved values, kept in a file under persistentDataPath: read on first use, written on every change.
    // One line a key: type letter (i, f, s), tab, key, tab, value; \ escapes tab, newline and itself.
    public static partial class PlayerPrefs
    {
        private static Dictionary<string, object> s_values;

        private static string FilePath { get { return Path.Combine(Host.PersistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string _line in File.ReadAllLines(FilePath, Encoding.UTF8))
                        {
                            string[] _parts = _line.Split('\t');
                            if (_parts.Length == 3)
                            {
                                s_values[Unescape(_parts[1])] = Parse(_parts[0], Unescape(_parts[2]));
                            }
                        }
                    }
                }
                return s_values;
            }
        }

        /// <summary>
        /// Unity's PlayerPrefs has no such member; it drops the loaded values so that the next call
        /// reads PlayerPrefs.txt from disk again.
        /// </summary>
        internal static void Unload()
        {
            s_values = null;
        }

        private static object Parse(string a_kind, string a_text)
        {
            switch (a_kind)
            {
                case "i": return int.Parse(a_text, CultureInfo.InvariantCulture);
                case "f": return float.Parse(a_text, CultureInfo.InvariantCulture);
                default: return a_text;
            }
        }

        private static string Escape(string a_text)
        {
            return a_text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string a_text)
        {
            StringBuilder _out = new StringBuilder();
            for (int _i = 0; _i < a_text.Length; _i++)
            {
                char _c = a_text[_i];
                if (_c == '\\' && _i + 1 < a_text.Length)
                {
                    char _n = a_text[++_i];
                    _c = _n == 't' ? '\t' : _n == 'n' ? '\n' : _n == 'r' ? '\r' : _n;
                }
                _out.Append(_c);
            }
            return _out.ToString();
        }

        public static void Save()
        {
            StringBuilder _out = new StringBuilder();
            foreach (KeyValuePair<string, object> _entry in Values)
            {
                string _kind = _entry.Value is int ? "i" : _entry.Value is float ? "f" : "s";
                string _text = _entry.Value is float _f ? _f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(_entry.Value, CultureInfo.InvariantCulture);
                _out.Append(_kind).Append('\t').Append(Escape(_entry.Key)).Append('\t').Append(Escape(_text)).Append('\n');
            }
            File.WriteAllText(FilePath, _out.ToString(), Encoding.UTF8);
        }

        private static void Set(string a_key, object a_value)
        {
            Values[a_key] = a_value;
            Save();
        }

        private static T Get<T>(string a_key, T a_default)
        {
            return Values.TryGetValue(a_key, out object _value) && _value is T _t ? _t : a_default;
        }

        public static void SetInt(string a_key, int a_value) { Set(a_key, a_value); }
        public static void SetFloat(string a_key, float a_value) { Set(a_key, a_value); }
        public static int GetInt(string a_key) { return Get(a_key, 0); }
        public static int GetInt(string a_key, int a_default) { return Get(a_key, a_default); }
        public static float GetFloat(string a_key) { return Get(a_key, 0f); }
        public static float GetFloat(string a_key, float a_default) { return Get(a_key, a_default); }
        public static string GetString(string a_key) { return Get(a_key, ""); }
        public static string GetString(string a_key, string a_default) { return Get(a_key, a_default); }

        public static bool HasKey(string a_key)
        {
            return Values.ContainsKey(a_key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
