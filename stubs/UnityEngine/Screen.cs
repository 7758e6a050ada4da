// Stand-in for the Unity engine: Screen (size, resolutions, full screen; 1280x720 unless the host sets it through
// UnityStandIn.HostScreen), Resolution and Display (the monitors, one by default).
using System.Linq;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        internal static int s_Width, s_Height;
        internal static float s_Dpi;
        internal static Resolution[] s_Resolutions;

        static Screen() { ResetState(); }

        internal static void ResetState()
        {
            s_Width = 1280; s_Height = 720; s_Dpi = 96f;
            fullScreen = false;
            sleepTimeout = SleepTimeout.SystemSetting;
            s_Resolutions = new[] { R(640, 480), R(800, 600), R(1024, 768), R(1280, 720), R(1280, 800), R(1366, 768),
                                    R(1600, 900), R(1680, 1050), R(1920, 1080) };
        }

        internal static Resolution R(int w, int h) { return new Resolution { width = w, height = h, refreshRate = 60 }; }

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static float dpi { get { return s_Dpi; } }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        // A phone offers only the resolution it runs at.
        public static Resolution[] resolutions { get { return Application.isMobilePlatform ? new[] { currentResolution } : s_Resolutions.ToArray(); } }
        public static Resolution currentResolution { get { return R(s_Width, s_Height); } }

        public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }
        /// <summary>
        /// The new size applies at once, and preferredRefreshRate is ignored (currentResolution
        /// always reports 60 Hz); Unity switches at the end of the frame and asks for the given
        /// rate.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            if (width <= 0 || height <= 0) return;
            s_Width = width;
            s_Height = height;
            fullScreen = fullscreen;
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public class Display
    {
        internal static Display[] s_Displays = { new Display() };

        internal int m_SystemWidth = 1920, m_SystemHeight = 1080, m_RenderingWidth, m_RenderingHeight;
        internal bool m_Active;

        internal Display() { }

        public static Display[] displays { get { return s_Displays; } }
        public static Display main { get { return s_Displays[0]; } }

        public int systemWidth { get { return m_SystemWidth; } }
        public int systemHeight { get { return m_SystemHeight; } }
        public int renderingWidth { get { return m_RenderingWidth > 0 ? m_RenderingWidth : (this == main ? Screen.width : m_SystemWidth); } }
        public int renderingHeight { get { return m_RenderingHeight > 0 ? m_RenderingHeight : (this == main ? Screen.height : m_SystemHeight); } }
        public bool active { get { return this == main || m_Active; } }

        public void SetRenderingResolution(int w, int h) { m_RenderingWidth = w; m_RenderingHeight = h; }
        public void Activate() { m_Active = true; }
        /// <summary>
        /// The refresh rate is ignored here; Unity passes it to the display.
        /// </summary>
        public void Activate(int width, int height, int refreshRate) { m_Active = true; m_RenderingWidth = width; m_RenderingHeight = height; }

        internal static void ResetState() { s_Displays = new[] { new Display() }; }
    }
}
