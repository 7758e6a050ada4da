// Stand-in for the Unity engine: Resources (text files from the Resources folder shipped next to the game, other
// assets from what the host registered through UnityStandIn.HostAssets, blank placeholders for art nobody
// registered), ResourceRequest and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityStandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes;
        string m_Text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }

        public string text
        {
            get
            {
                if (m_Text == null)
                    using (var reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true)) m_Text = reader.ReadToEnd();
                return m_Text;
            }
        }
        public byte[] bytes { get { return m_Bytes != null ? (byte[])m_Bytes.Clone() : Encoding.UTF8.GetBytes(m_Text); } }

        public override string ToString() { return text; }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    public sealed class Resources
    {
        // Registered assets by normalised path (lower case, '/' separated, no leading or trailing '/').
        internal static readonly Dictionary<string, List<Object>> s_Registered = new Dictionary<string, List<Object>>();
        static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();
        static readonly Dictionary<string, TextAsset> s_Texts = new Dictionary<string, TextAsset>();
        internal static string s_Folder;

        internal static string Folder { get { return s_Folder ?? Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void ResetState() { s_Registered.Clear(); s_Placeholders.Clear(); s_Texts.Clear(); }

        internal static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim('/').ToLowerInvariant(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == null) throw new NullReferenceException("The type of the asset to load is null.");
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                TextAsset text = LoadText(FindFile(path));
                if (text != null) return text;
            }
            List<Object> assets;
            if (s_Registered.TryGetValue(Normalize(path), out assets))
                foreach (Object asset in assets)
                {
                    Object match = Match(asset, systemTypeInstance);
                    if (match != null) return match;
                }
            // An art asset that is not found gives a shared blank placeholder here, where Unity's
            // Load gives null; other types still give null.
            return Placeholder(path, systemTypeInstance);
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var found = new List<Object>();
            string key = Normalize(path);
            foreach (var pair in s_Registered.OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                if (key.Length > 0 && pair.Key != key && !pair.Key.StartsWith(key + "/", StringComparison.Ordinal)) continue;
                foreach (Object asset in pair.Value)
                {
                    Object match = Match(asset, systemTypeInstance);
                    if (match != null) found.Add(match);
                }
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string dir = FindEntry(path, false);
                if (dir != null)
                    foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                        if (!file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) found.Add(LoadText(file));
                TextAsset single = LoadText(FindFile(path));
                if (single != null) found.Add(single);
            }
            return found.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        /// <summary>
        /// The asset is loaded at once, before the request is returned; Unity loads it in the
        /// background and fills asset only when the request completes.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { m_Asset = Load(path, type) }; }

        /// <summary>
        /// Does nothing here; Unity unloads the asset from memory and reloads it on its next use.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        static Object Match(Object asset, Type type)
        {
            if (asset == null) return null;
            if (type.IsInstanceOfType(asset)) return asset;
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        // An art asset nobody registered is a blank one named after the path's last part, the same object each time.
        static Object Placeholder(string path, Type type)
        {
            Type make = type == typeof(Texture) ? typeof(Texture2D) : type;
            bool art = typeof(Texture).IsAssignableFrom(make) || make == typeof(Sprite) || make == typeof(AudioClip)
                    || make == typeof(Font) || make == typeof(Material);
            if (!art || make.IsAbstract) return null;
            string key = make.FullName + ":" + Normalize(path);
            Object placeholder;
            if (!s_Placeholders.TryGetValue(key, out placeholder))
            {
                placeholder = (Object)Activator.CreateInstance(make, true);
                placeholder.name = (path ?? "").Replace('\\', '/').TrimEnd('/').Split('/').Last();
                s_Placeholders[key] = placeholder;
            }
            return placeholder;
        }

        static TextAsset LoadText(string file)
        {
            if (file == null) return null;
            TextAsset text;
            if (!s_Texts.TryGetValue(file, out text))
            {
                text = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
                s_Texts[file] = text;
            }
            return text;
        }

        // Unity's rule: the asked path has no extension of its own; a file matches when its name without its last
        // extension equals the path's last part ("Dictionary/en-bilals.dict" finds "Dictionary/en-bilals.dict.txt").
        // Names match case-insensitively, an exact match winning.
        static string FindFile(string path) { return FindEntry(path, true); }

        static string FindEntry(string path, bool file)
        {
            string dir = Folder;
            if (!Directory.Exists(dir)) return null;
            string[] parts = (path ?? "").Replace('\\', '/').Trim('/').Split('/');
            if (parts.Length == 1 && parts[0].Length == 0) return file ? null : dir;
            for (int i = 0; i < parts.Length; i++)
            {
                bool last = i == parts.Length - 1;
                string[] entries = last && file ? Directory.GetFiles(dir) : Directory.GetDirectories(dir);
                Array.Sort(entries, StringComparer.Ordinal);
                string exact = null, loose = null;
                foreach (string e in entries)
                {
                    if (e.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                    string name = last && file ? Path.GetFileNameWithoutExtension(e) : Path.GetFileName(e);
                    if (name == parts[i]) { exact = e; break; }
                    if (loose == null && string.Equals(name, parts[i], StringComparison.OrdinalIgnoreCase)) loose = e;
                }
                dir = exact ?? loose;
                if (dir == null) return null;
            }
            return dir;
        }
    }
}
