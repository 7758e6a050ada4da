// Stand-in for the Unity engine: immediate-mode GUI. Nothing is drawn: every draw call of the last OnGUI pass is
// recorded (kind, screen rect after groups, text or texture name, colour) for the host (UnityStandIn.HostGui);
// GUI.Button answers true when the host's mouse or touch went down inside it this frame. Also GUIContent,
// GUIStyle, GUIStyleState, GUISkin, TextAnchor, FontStyle, ScaleMode and Graphics.DrawTexture.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public class GUI
    {
        struct Clip { public Vector2 offset; public Rect rect; }

        static readonly Stack<Clip> s_Clips = new Stack<Clip>();
        static Clip s_Clip = FullScreen();
        static List<GuiRecord> s_Current = new List<GuiRecord>();
        internal static List<GuiRecord> s_LastPass = new List<GuiRecord>();
        static GUISkin s_Skin;

        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static int depth { get; set; }
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static GUISkin skin
        {
            get { if (s_Skin == null) s_Skin = GUISkin.CreateDefault(); return s_Skin; }
            set { s_Skin = value; }
        }

        static Clip FullScreen() { return new Clip { offset = Vector2.zero, rect = new Rect(0f, 0f, Screen.width, Screen.height) }; }

        internal static void ResetState()
        {
            s_Clips.Clear(); s_Clip = FullScreen();
            s_Current = new List<GuiRecord>(); s_LastPass = new List<GuiRecord>();
            s_Skin = null;
            color = backgroundColor = contentColor = Color.white;
            depth = 0; enabled = true; changed = false;
        }

        internal static void BeginPass()
        {
            s_Clips.Clear();
            s_Clip = FullScreen();
            s_Current = new List<GuiRecord>();
            color = backgroundColor = contentColor = Color.white;
            enabled = true;
            changed = false;
        }

        internal static void EndPass()
        {
            if (s_Clips.Count > 0) Debug.LogError("GUI Error: You are pushing more GUIClips than you are popping. Make sure they are balanced.");
            s_Clips.Clear();
            s_Clip = FullScreen();
            s_LastPass = s_Current;
        }

        internal static Rect ToScreen(Rect position)
        {
            return new Rect(position.x + s_Clip.offset.x, position.y + s_Clip.offset.y, position.width, position.height);
        }

        internal static void Record(string kind, Rect position, string text, Texture image, Color tint)
        {
            // depth is only stored with each record, and records keep the order of the calls;
            // Unity uses GUI.depth to order the OnGUI output of different scripts.
            s_Current.Add(new GuiRecord(kind, ToScreen(position), s_Clip.rect, text, image == null ? null : image.name, tint, depth));
        }

        static Color TextColor(GUIStyle style) { return (style ?? GUIStyle.none).normal.textColor * contentColor * color; }

        public static void Label(Rect position, string text) { Label(position, new GUIContent(text), skin.label); }
        public static void Label(Rect position, Texture image) { Label(position, new GUIContent(image), skin.label); }
        public static void Label(Rect position, GUIContent content) { Label(position, content, skin.label); }
        public static void Label(Rect position, string text, GUIStyle style) { Label(position, new GUIContent(text), style); }
        public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, new GUIContent(image), style); }
        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
            Record("Label", position, content == null ? "" : content.text, content == null ? null : content.image, TextColor(style));
        }

        public static void Box(Rect position, string text) { Box(position, new GUIContent(text), skin.box); }
        public static void Box(Rect position, Texture image) { Box(position, new GUIContent(image), skin.box); }
        public static void Box(Rect position, GUIContent content) { Box(position, content, skin.box); }
        public static void Box(Rect position, string text, GUIStyle style) { Box(position, new GUIContent(text), style); }
        public static void Box(Rect position, Texture image, GUIStyle style) { Box(position, new GUIContent(image), style); }
        public static void Box(Rect position, GUIContent content, GUIStyle style)
        {
            Record("Box", position, content == null ? "" : content.text, content == null ? null : content.image, TextColor(style));
        }

        public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), skin.button); }
        public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image), skin.button); }
        public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image), style); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            Record("Button", position, content == null ? "" : content.text, content == null ? null : content.image, TextColor(style));
            // True on the frame the press goes down inside the rect; Unity's GUI.Button answers
            // true only when the press is released over the button, so a click counts here one
            // frame earlier and with no release needed.
            return enabled && PressedInside(position);
        }

        // Whether the host's mouse button 0 or a touch went down this frame inside the rect (GUI coordinates: y down
        // from the top of the screen) and inside the current groups' clip.
        internal static bool PressedInside(Rect position)
        {
            Rect r = ToScreen(position);
            var points = new List<Vector2>();
            if (Input.GetMouseButtonDown(0)) points.Add(Input.mousePosition);
            foreach (Touch t in Input.touches) if (t.phase == TouchPhase.Began) points.Add(t.position);
            foreach (Vector2 p in points)
            {
                var gui = new Vector2(p.x, Screen.height - p.y);
                if (r.Contains(gui) && s_Clip.rect.Contains(gui)) return true;
            }
            return false;
        }

        public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0f); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0f); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0f); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
        {
            if (image == null) { WarnNullTexture("GUI.DrawTexture"); return; }
            // Only ScaleToFit changes the rect: ScaleAndCrop is drawn like StretchToFill with no
            // cropping, and alphaBlend is ignored, unlike Unity.
            if (scaleMode == ScaleMode.ScaleToFit)
            {
                float aspect = imageAspect > 0f ? imageAspect : image.height > 0 ? (float)image.width / image.height : 1f;
                float w = position.width, h = position.height;
                if (h > 0f && w / h > aspect) w = h * aspect; else if (aspect > 0f) h = w / aspect;
                position = new Rect(position.x + (position.width - w) / 2f, position.y + (position.height - h) / 2f, w, h);
            }
            Record("Texture", position, null, image, color);
        }

        static bool s_WarnedNullTexture;
        internal static void WarnNullTexture(string call)
        {
            if (s_WarnedNullTexture) return;
            s_WarnedNullTexture = true;
            Debug.LogWarning("null texture passed to " + call + " (further warnings of this kind are not shown)");
        }

        public static void BeginGroup(Rect position) { BeginGroup(position, GUIContent.none, GUIStyle.none); }
        public static void BeginGroup(Rect position, string text) { BeginGroup(position, new GUIContent(text), GUIStyle.none); }
        public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position, GUIContent.none, style); }
        public static void BeginGroup(Rect position, GUIContent content, GUIStyle style)
        {
            if (content != null && (!string.IsNullOrEmpty(content.text) || content.image != null))
                Record("Box", position, content.text, content.image, TextColor(style));
            PushClip(position, Vector2.zero);
        }
        public static void EndGroup() { PopClip("EndGroup: BeginGroup must be called first."); }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            return BeginScrollView(position, scrollPosition, viewRect, false, false, GUIStyle.none, GUIStyle.none);
        }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            return BeginScrollView(position, scrollPosition, viewRect, alwaysShowHorizontal, alwaysShowVertical, GUIStyle.none, GUIStyle.none);
        }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
        {
            return BeginScrollView(position, scrollPosition, viewRect, false, false, horizontalScrollbar, verticalScrollbar);
        }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical,
                                              GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
        {
            // No scrollbars are drawn or given room, and the alwaysShow flags are ignored; Unity
            // draws scrollbars and narrows the visible area for them when the view rect is larger
            // than the position.
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Mathf.Max(0f, viewRect.width - position.width));
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(0f, viewRect.height - position.height));
            PushClip(position, -scrollPosition - viewRect.position);
            return scrollPosition;
        }
        public static void EndScrollView() { EndScrollView(true); }
        /// <summary>
        /// handleScrollWheel is ignored; in Unity, when it is true, the mouse wheel scrolls the
        /// view.
        /// </summary>
        public static void EndScrollView(bool handleScrollWheel) { PopClip("EndScrollView: BeginScrollView must be called first."); }

        static void PushClip(Rect position, Vector2 contentShift)
        {
            s_Clips.Push(s_Clip);
            Rect screen = ToScreen(position);
            Rect clip = Rect.MinMaxRect(Mathf.Max(screen.xMin, s_Clip.rect.xMin), Mathf.Max(screen.yMin, s_Clip.rect.yMin),
                                        Mathf.Min(screen.xMax, s_Clip.rect.xMax), Mathf.Min(screen.yMax, s_Clip.rect.yMax));
            if (clip.width < 0f) clip.width = 0f;
            if (clip.height < 0f) clip.height = 0f;
            s_Clip = new Clip { offset = screen.position + contentShift, rect = clip };
        }

        static void PopClip(string error)
        {
            if (s_Clips.Count == 0) { Debug.LogError(error); return; }
            s_Clip = s_Clips.Pop();
        }
    }

    public class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture) { DrawTexture(screenRect, texture, null); }
        /// <summary>
        /// The material is ignored; Unity draws the texture with it.
        /// </summary>
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
        {
            if (texture == null) { GUI.WarnNullTexture("Graphics.DrawTexture"); return; }
            GUI.Record("Texture", screenRect, null, texture, Color.white);
        }
    }

    public class GUIContent
    {
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";

        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
        public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }

        /// <summary>
        /// Each read gives a new instance, whereas Unity's GUIContent.none is one shared object.
        /// </summary>
        public static GUIContent none { get { return new GUIContent(""); } }
    }

    [Serializable]
    public sealed class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }

    [Serializable]
    public sealed class GUIStyle
    {
        internal const int DefaultFontSize = 13;
        static GUIStyle s_None;

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle;
            alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText; clipping = other.clipping;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
            normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active); focused = Copy(other.focused);
        }
        static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { textColor = s.textColor, background = s.background }; }

        public static GUIStyle none { get { return s_None ?? (s_None = new GUIStyle { name = "none" }); } }

        public string name { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public TextClipping clipping { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool stretchWidth { get; set; } = true;
        public bool stretchHeight { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();

        // Metrics without a real font: a character is half the font size wide (a tenth more in bold), a line is
        // 1.2 font sizes high.
        int Size { get { return fontSize > 0 ? fontSize : DefaultFontSize; } }
        float CharWidth { get { return Size * (fontStyle == FontStyle.Bold || fontStyle == FontStyle.BoldAndItalic ? 0.55f : 0.5f); } }
        public float lineHeight { get { return (float)Math.Ceiling(Size * 1.2f); } }

        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = (content == null || content.text == null ? "" : content.text).Split('\n');
            // This GUIStyle has no padding, margin or border, so the sizes leave out the padding
            // that Unity adds to a style's content size.
            float w = (float)Math.Ceiling(lines.Max(l => l.TrimEnd('\r').Length) * CharWidth), h = lines.Length * lineHeight;
            if (content != null && content.image != null) { w += content.image.width; h = Mathf.Max(h, content.image.height); }
            return new Vector2(fixedWidth > 0f ? fixedWidth : w, fixedHeight > 0f ? fixedHeight : h);
        }

        public float CalcHeight(GUIContent content, float width)
        {
            if (fixedHeight > 0f) return fixedHeight;
            string[] lines = (content == null || content.text == null ? "" : content.text).Split('\n');
            int count = 0;
            foreach (string line in lines)
            {
                float w = line.TrimEnd('\r').Length * CharWidth;
                count += wordWrap && width > 0f && w > width ? Mathf.CeilToInt(w / width) : 1;
            }
            float h = count * lineHeight;
            if (content != null && content.image != null) h = Mathf.Max(h, content.image.height);
            return h;
        }

        public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
        {
            maxWidth = CalcSize(content).x;
            minWidth = wordWrap ? Mathf.Min(maxWidth, CharWidth * 8f) : maxWidth;
        }

        public override string ToString() { return "GUIStyle '" + name + "'"; }
    }

    public enum TextClipping { Overflow = 0, Clip = 1 }

    public sealed class GUISkin : Object
    {
        public Font font { get; set; }
        public GUIStyle box { get; set; } = new GUIStyle { name = "box", alignment = TextAnchor.UpperCenter };
        public GUIStyle label { get; set; } = new GUIStyle { name = "label", wordWrap = true };
        public GUIStyle button { get; set; } = new GUIStyle { name = "button", alignment = TextAnchor.MiddleCenter };
        public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
        public GUIStyle window { get; set; } = new GUIStyle { name = "window", alignment = TextAnchor.UpperCenter };
        public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];

        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s = FindStyle(styleName);
            if (s == null) Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
            return s ?? GUIStyle.none;
        }
        public GUIStyle FindStyle(string styleName)
        {
            return new[] { box, label, button, textField, window }.Concat(customStyles)
                .FirstOrDefault(s => s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase));
        }

        // Unity's built-in skin: light grey text on dark controls.
        internal static GUISkin CreateDefault()
        {
            // Only the five styles declared above exist, with no background textures; Unity's
            // built-in skin also has toggle, scroll view, slider and other styles, so here
            // FindStyle gives null for those names and GetStyle logs a warning.
            var skin = new GUISkin { name = "GameSkin" };
            var light = new Color(0.9f, 0.9f, 0.9f, 1f);
            foreach (GUIStyle s in new[] { skin.box, skin.label, skin.button, skin.textField, skin.window }) s.normal.textColor = light;
            return skin;
        }
    }
}
