// Stand-in for the Unity engine: PlayerPrefs, kept in memory, read lazily from and written (on Save, on
// Application.Quit and when the process ends) to a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Nothing in this stub throws this exception, and the stub puts no limit on how much it
    /// stores. Unity throws it on web builds when setting a value would make the preference data
    /// exceed the storage space allotted to it.
    /// </summary>
    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> s_Values;
        static bool s_Dirty, s_ExitHooked;

        internal static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null) s_Values = Read();
                if (!s_ExitHooked)
                {
                    s_ExitHooked = true;
                    AppDomain.CurrentDomain.ProcessExit += (sender, e) => { if (s_Dirty) Save(); };
                }
                return s_Values;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return key != null && Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }
        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException("key");
            Values[key] = value;
            s_Dirty = true;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return key != null && Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (key != null && Values.Remove(key)) s_Dirty = true; }
        public static void DeleteAll() { Values.Clear(); s_Dirty = true; }

        public static void Save()
        {
            if (s_Values == null) return;
            var sb = new StringBuilder();
            foreach (var pair in s_Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture)
                             : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            string path = FilePath, temp = path + ".tmp";
            File.WriteAllText(temp, sb.ToString(), new UTF8Encoding(false));
            File.Move(temp, path, true);
            s_Dirty = false;
        }

        static Dictionary<string, object> Read()
        {
            var values = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path)) return values;
            foreach (string line in File.ReadAllText(path, Encoding.UTF8).Split('\n'))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), text = Unescape(parts[2]);
                int i; float f;
                if (parts[0] == "i" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) values[key] = i;
                else if (parts[0] == "f" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) values[key] = f;
                else if (parts[0] == "s") values[key] = text;
            }
            return values;
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 == s.Length) { sb.Append(c); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }

        // Forgets what is in memory (unsaved changes too); the next call reads the file again.
        internal static void Reload() { s_Values = null; s_Dirty = false; }

        // Forgets everything and deletes the file.
        internal static void Clear()
        {
            s_Values = null;
            s_Dirty = false;
            string path = FilePath;
            if (File.Exists(path)) File.Delete(path);
        }

        // The engine's Reset leaves PlayerPrefs as they are: what was set is saved, and read back on the next call.
        internal static void ResetState() { if (s_Dirty) Save(); s_Values = null; }
    }
}
