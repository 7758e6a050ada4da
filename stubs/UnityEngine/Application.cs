// Stand-in for the Unity engine: Application (platform and language set by the host through UnityStandIn.HostApp,
// Quit, persistentDataPath), RuntimePlatform, SystemLanguage, SystemInfo, Cursor and QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static bool isQuitting;
        internal static RuntimePlatform s_Platform = RuntimePlatform.WindowsPlayer;
        internal static SystemLanguage s_Language = SystemLanguage.English;
        internal static string s_PersistentDataPath;
        internal static readonly List<string> s_OpenedUrls = new List<string>();

        internal static void ResetState()
        {
            isQuitting = false;
            s_Platform = RuntimePlatform.WindowsPlayer;
            s_Language = SystemLanguage.English;
            s_OpenedUrls.Clear();
            targetFrameRate = -1;
            runInBackground = false;
        }

        public static RuntimePlatform platform { get { return s_Platform; } }
        /// <summary>
        /// Here the game always runs as a playing player outside the editor, unlike Unity, where
        /// isEditor is true when the game runs in the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform
        {
            get { return s_Platform == RuntimePlatform.Android || s_Platform == RuntimePlatform.IPhonePlayer || s_Platform == RuntimePlatform.TizenPlayer; }
        }
        public static bool isConsolePlatform
        {
            get { return s_Platform == RuntimePlatform.PS4 || s_Platform == RuntimePlatform.XboxOne || s_Platform == RuntimePlatform.WiiU || s_Platform == RuntimePlatform.Switch; }
        }
        public static SystemLanguage systemLanguage { get { return s_Language; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        /// <summary>
        /// Both are fixed strings in this stub, unlike Unity, which reports the project's own
        /// version and the engine version it runs on.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "5.6.0f3"; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath().TrimEnd('/', '\\'); } }

        // A folder under the system temp dir unless the host chose one; it exists once asked for, as in Unity.
        public static string persistentDataPath
        {
            get
            {
                string path = s_PersistentDataPath ?? Path.Combine(Path.GetTempPath(), "UnityStandIn", "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Quit only sets isQuitting and saves PlayerPrefs, so the process goes on running, unlike
        /// Unity, where a built player shuts down.
        /// </summary>
        public static void Quit()
        {
            isQuitting = true;
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The URL is only recorded in s_OpenedUrls for the host and written to the console, unlike
        /// Unity, which hands it to the system to open, for example in a browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            s_OpenedUrls.Add(url);
            Console.WriteLine("[engine] Application.OpenURL(" + url + ")");
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11, NaCl = 12, LinuxPlayer = 13,
        FlashPlayer = 15, LinuxEditor = 16, WebGLPlayer = 17, MetroPlayerX86 = 18, WSAPlayerX86 = 18, MetroPlayerX64 = 19,
        WSAPlayerX64 = 19, MetroPlayerARM = 20, WSAPlayerARM = 20, WP8Player = 21, BB10Player = 22, BlackBerryPlayer = 22,
        TizenPlayer = 23, PSP2 = 24, PS4 = 25, PSM = 26, XboxOne = 27, SamsungTVPlayer = 28, WiiU = 30, tvOS = 31, Switch = 32
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Hungarian = 18, Hugarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24,
        Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31,
        Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39,
        ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static class SystemInfo
    {
        public static string graphicsDeviceName { get { return "Stand-in Graphics Device"; } }
        public static string processorType { get { return "Stand-in Processor"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int processorFrequency { get { return 2400; } }
        public static int systemMemorySize { get { return 8192; } }
        public static string deviceModel { get { return "Stand-in Device"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef01234567"; } }
        public static string operatingSystem
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.OSXPlayer: case RuntimePlatform.OSXEditor: return "Mac OS X 10.12.6";
                    case RuntimePlatform.LinuxPlayer: case RuntimePlatform.LinuxEditor: return "Linux 4.15 64bit";
                    case RuntimePlatform.Android: return "Android OS 7.0 / API-24";
                    case RuntimePlatform.IPhonePlayer: return "iOS 10.3";
                    default: return "Windows 7 Service Pack 1 (6.1.7601) 64bit";
                }
            }
        }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }

        internal static void ResetState() { visible = true; lockState = CursorLockMode.None; }
    }

    public static class QualitySettings
    {
        static int s_Level = 5;

        public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }

        public static int GetQualityLevel() { return s_Level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = Mathf.Clamp(index, 0, names.Length - 1); }

        internal static void ResetState() { s_Level = 5; vSyncCount = 1; antiAliasing = 0; }
    }
}
