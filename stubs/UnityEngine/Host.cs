// Stand-in for the Unity engine: the host-facing helpers (not Unity's) that set input, screen, platform and language,
// control PlayerPrefs' file, register Resources assets and read what the last OnGUI pass drew.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace UnityStandIn
{
    /// <summary>What the player holds. Held state turns into GetKeyDown/GetKeyUp edges at the start of the next frame.</summary>
    public static class HostInput
    {
        public static void SetKey(KeyCode key, bool held) { if (held) Input.s_HostKeys.Add(key); else Input.s_HostKeys.Remove(key); }
        public static void SetButton(string buttonName, bool held) { if (held) Input.s_HostButtons.Add(buttonName); else Input.s_HostButtons.Remove(buttonName); }
        public static void SetAxis(string axisName, float value) { Input.s_HostAxes[axisName] = value; }
        public static void SetMouse(Vector2 position, bool leftButtonHeld) { SetMousePosition(position); SetMouseButton(0, leftButtonHeld); }
        public static void SetMousePosition(Vector2 position) { Input.s_HostMousePosition = position; }
        public static void SetMouseButton(int button, bool held) { Input.s_HostMouse[button] = held; }

        /// <summary>The touches of the next frame, with their phases; touches not set again move on by themselves
        /// (Began/Moved become Stationary, Ended/Canceled go away).</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.s_HostTouches = new List<Touch>(touches ?? new Touch[0]);
            Input.s_TouchesSetThisFrame = true;
        }
        public static Touch MakeTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            return new Touch { fingerId = fingerId, position = position, rawPosition = position, phase = phase, tapCount = 1 };
        }
        public static void SetJoystickNames(params string[] names) { Input.s_JoystickNames = (string[])(names ?? new string[0]).Clone(); }

        /// <summary>Lets go of every key, button, axis, mouse button and touch (held state only: edges follow next frame).</summary>
        public static void ReleaseAll()
        {
            Input.s_HostKeys.Clear();
            Input.s_HostButtons.Clear();
            Input.s_HostAxes.Clear();
            System.Array.Clear(Input.s_HostMouse, 0, Input.s_HostMouse.Length);
            SetTouches();
        }
    }

    public static class HostScreen
    {
        public static void SetSize(int width, int height) { Screen.s_Width = width; Screen.s_Height = height; }
        public static void SetDpi(float dpi) { Screen.s_Dpi = dpi; }
        public static void SetResolutions(params Resolution[] resolutions) { Screen.s_Resolutions = (Resolution[])resolutions.Clone(); }

        /// <summary>Sets monitor <paramref name="index"/>'s native size, adding monitors up to it.</summary>
        public static void SetDisplay(int index, int systemWidth, int systemHeight)
        {
            var displays = Display.s_Displays.ToList();
            while (displays.Count <= index) displays.Add(new Display());
            displays[index].m_SystemWidth = systemWidth;
            displays[index].m_SystemHeight = systemHeight;
            Display.s_Displays = displays.ToArray();
        }
    }

    public static class HostApp
    {
        public static void SetPlatform(RuntimePlatform platform) { Application.s_Platform = platform; }
        public static void SetLanguage(SystemLanguage language) { Application.s_Language = language; }

        /// <summary>Where persistentDataPath (and PlayerPrefs' file) lives; null for the default folder under the temp dir.
        /// PlayerPrefs forget what they hold and read the new place's file when next asked.</summary>
        public static void SetPersistentDataPath(string path) { Application.s_PersistentDataPath = path; PlayerPrefs.Reload(); }

        public static bool QuitRequested { get { return Application.isQuitting; } }
        public static IReadOnlyList<string> OpenedUrls { get { return Application.s_OpenedUrls; } }
    }

    public static class HostPrefs
    {
        public static string FilePath { get { return PlayerPrefs.FilePath; } }
        /// <summary>Forgets what is in memory (unsaved changes too) and reads the file again when next asked.</summary>
        public static void Reload() { PlayerPrefs.Reload(); }
        /// <summary>Forgets every key and deletes the file.</summary>
        public static void Clear() { PlayerPrefs.Clear(); }
    }

    public static class HostAssets
    {
        /// <summary>The folder Resources reads text files from; by default "Resources" next to the game assembly.</summary>
        public static string ResourcesFolder { get { return Resources.Folder; } set { Resources.s_Folder = value; } }

        /// <summary>A GameObject for a prefab: outside every scene, so its scripts get no Awake or Update and nothing
        /// finds it; build it (components, children), then Register it.</summary>
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name, true);
            go.m_Scene = -1;
            return go;
        }

        /// <summary>Makes <paramref name="asset"/> what Resources.Load(path) answers. A GameObject (with its children)
        /// is taken out of the scene and becomes a prefab. An asset of the same type and name at that path is replaced.</summary>
        public static void Register(string path, Object asset)
        {
            if (ReferenceEquals(asset, null)) return;
            GameObject go = asset as GameObject ?? (asset is Component ? ((Component)asset).gameObject : null);
            if (go != null) MakePrefab(go);
            string key = Resources.Normalize(path);
            List<Object> assets;
            if (!Resources.s_Registered.TryGetValue(key, out assets)) Resources.s_Registered[key] = assets = new List<Object>();
            assets.RemoveAll(a => ReferenceEquals(a, asset) || (a.GetType() == asset.GetType() && a.name == asset.name));
            assets.Add(asset);
        }

        public static void Unregister(string path) { Resources.s_Registered.Remove(Resources.Normalize(path)); }
        public static void Clear() { Resources.s_Registered.Clear(); }

        static void MakePrefab(GameObject go)
        {
            Engine.Unregister(go);
            go.m_Scene = -1;
            foreach (Transform child in go.transform.m_Children) MakePrefab(child.gameObject);
        }
    }

    /// <summary>One draw call of an OnGUI pass; Rect and Clip in GUI screen coordinates (y down from the top).</summary>
    public sealed class GuiRecord
    {
        public string Kind { get; }
        public Rect Rect { get; }
        public Rect Clip { get; }
        public string Text { get; }
        public string Texture { get; }
        public Color Color { get; }
        public int Depth { get; }

        internal GuiRecord(string kind, Rect rect, Rect clip, string text, string texture, Color color, int depth)
        {
            Kind = kind; Rect = rect; Clip = clip; Text = text; Texture = texture; Color = color; Depth = depth;
        }

        public override string ToString()
        {
            var c = CultureInfo.InvariantCulture;
            var sb = new StringBuilder(Kind);
            sb.AppendFormat(c, " [{0:0.#},{1:0.#} {2:0.#}x{3:0.#}]", Rect.x, Rect.y, Rect.width, Rect.height);
            if (!string.IsNullOrEmpty(Text)) sb.Append(" \"").Append(Text.Replace("\n", "\\n")).Append('"');
            if (Texture != null) sb.Append(" texture=").Append(Texture);
            sb.AppendFormat(c, " color=({0:0.##},{1:0.##},{2:0.##},{3:0.##})", Color.r, Color.g, Color.b, Color.a);
            if (Depth != 0) sb.Append(" depth=").Append(Depth.ToString(c));
            return sb.ToString();
        }
    }

    public static class HostGui
    {
        /// <summary>Every draw call of the last OnGUI pass, in call order.</summary>
        public static IReadOnlyList<GuiRecord> LastFrame { get { return GUI.s_LastPass; } }
        /// <summary>The last pass, one line per draw call.</summary>
        public static string Dump() { return string.Join("\n", GUI.s_LastPass.Select(r => r.ToString())); }
    }
}
