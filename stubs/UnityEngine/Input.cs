// Stand-in for the Unity engine: Input (keys, buttons, axes, mouse and touches, all set by the host through
// UnityStandIn.HostInput and turned into this frame's down/up edges at the start of each frame; "Horizontal" and
// "Vertical" follow the arrow and WASD keys while the host sets no value for them), KeyCode, Touch, TouchPhase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        // What the host holds now; BeginFrame copies it into this frame's state.
        internal static readonly HashSet<KeyCode> s_HostKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<string> s_HostButtons = new HashSet<string>();
        internal static readonly Dictionary<string, float> s_HostAxes = new Dictionary<string, float>();
        internal static readonly bool[] s_HostMouse = new bool[7];
        internal static Vector3 s_HostMousePosition;
        internal static List<Touch> s_HostTouches = new List<Touch>();
        internal static bool s_TouchesSetThisFrame;
        internal static string[] s_JoystickNames = new string[0];

        static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_PrevKeys = new HashSet<KeyCode>();
        static HashSet<string> s_Buttons = new HashSet<string>(), s_PrevButtons = new HashSet<string>();
        static readonly bool[] s_Mouse = new bool[7], s_PrevMouse = new bool[7];
        static Vector3 s_MousePosition;
        static Touch[] s_Touches = new Touch[0];

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;

        internal static void ResetState()
        {
            s_HostKeys.Clear(); s_HostButtons.Clear(); s_HostAxes.Clear();
            Array.Clear(s_HostMouse, 0, s_HostMouse.Length);
            s_HostMousePosition = Vector3.zero;
            s_HostTouches.Clear();
            s_TouchesSetThisFrame = false;
            s_JoystickNames = new string[0];
            s_Keys.Clear(); s_PrevKeys.Clear(); s_Buttons.Clear(); s_PrevButtons.Clear();
            Array.Clear(s_Mouse, 0, s_Mouse.Length); Array.Clear(s_PrevMouse, 0, s_PrevMouse.Length);
            s_MousePosition = Vector3.zero;
            s_Touches = new Touch[0];
            multiTouchEnabled = true;
            simulateMouseWithTouches = true;
        }

        // Called by the engine at the start of each frame: what is held now and was not held in the previous frame is
        // "down" this frame, what was held and is not any more is "up". Touches the host did not set again move on
        // by themselves (Began/Moved become Stationary, Ended/Canceled go away).
        internal static void BeginFrame()
        {
            var prevKeys = s_PrevKeys; s_PrevKeys = s_Keys; s_Keys = prevKeys;
            s_Keys.Clear(); s_Keys.UnionWith(s_HostKeys);
            var prevButtons = s_PrevButtons; s_PrevButtons = s_Buttons; s_Buttons = prevButtons;
            s_Buttons.Clear(); s_Buttons.UnionWith(s_HostButtons);

            if (!s_TouchesSetThisFrame)
            {
                s_HostTouches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
                for (int i = 0; i < s_HostTouches.Count; i++)
                {
                    Touch t = s_HostTouches[i];
                    t.phase = TouchPhase.Stationary;
                    t.deltaPosition = Vector2.zero;
                    s_HostTouches[i] = t;
                }
            }
            s_TouchesSetThisFrame = false;
            s_Touches = multiTouchEnabled ? s_HostTouches.ToArray() : s_HostTouches.Take(1).ToArray();

            Array.Copy(s_Mouse, s_PrevMouse, s_Mouse.Length);
            Array.Copy(s_HostMouse, s_Mouse, s_Mouse.Length);
            s_MousePosition = s_HostMousePosition;
            if (simulateMouseWithTouches && s_Touches.Length > 0)
            {
                Touch first = s_Touches[0];
                s_MousePosition = first.position;
                if (first.phase != TouchPhase.Ended && first.phase != TouchPhase.Canceled) s_Mouse[0] = true;
            }
        }

        static bool Held(HashSet<KeyCode> keys, bool[] mouse, KeyCode key)
        {
            int code = (int)key;
            if (code >= (int)KeyCode.Mouse0 && code <= (int)KeyCode.Mouse6) return mouse[code - (int)KeyCode.Mouse0];
            if (keys.Contains(key)) return true;
            if (code >= (int)KeyCode.JoystickButton0 && code <= (int)KeyCode.JoystickButton19)
            {
                // "JoystickButtonN" answers for that button on any joystick.
                for (int pad = 1; pad <= 8; pad++)
                    if (keys.Contains((KeyCode)(code + 20 * pad))) return true;
            }
            return false;
        }

        public static bool GetKey(KeyCode key) { return Held(s_Keys, s_Mouse, key); }
        public static bool GetKeyDown(KeyCode key) { return Held(s_Keys, s_Mouse, key) && !Held(s_PrevKeys, s_PrevMouse, key); }
        public static bool GetKeyUp(KeyCode key) { return !Held(s_Keys, s_Mouse, key) && Held(s_PrevKeys, s_PrevMouse, key); }
        public static bool GetKey(string name) { return GetKey(KeyNames.Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyNames.Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyNames.Parse(name)); }

        /// <summary>
        /// A button name the host never set just reads as not held in this stub, while Unity throws
        /// an ArgumentException for a button that is not set up in the input manager.
        /// </summary>
        public static bool GetButton(string buttonName) { return s_Buttons.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return s_Buttons.Contains(buttonName) && !s_PrevButtons.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return !s_Buttons.Contains(buttonName) && s_PrevButtons.Contains(buttonName); }

        /// <summary>
        /// Values come back unsmoothed, straight from the host or the key state, so a key gives -1,
        /// 0 or 1 at once, while Unity's GetAxis eases toward these through the axis sensitivity
        /// and gravity. For an axis name that is not set up, this returns 0, while Unity throws an
        /// ArgumentException.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v;
            if (axisName != null && s_HostAxes.TryGetValue(axisName, out v)) return v;
            // As Unity's default input manager: "Horizontal" moves with left/right and A/D, "Vertical" with up/down and W/S.
            if (axisName == "Horizontal") return KeyAxis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
            if (axisName == "Vertical") return KeyAxis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
            return 0f;
        }
        static float KeyAxis(KeyCode negative, KeyCode altNegative, KeyCode positive, KeyCode altPositive)
        {
            return (GetKey(positive) || GetKey(altPositive) ? 1f : 0f) - (GetKey(negative) || GetKey(altNegative) ? 1f : 0f);
        }
        /// <summary>
        /// This equals GetAxis here because nothing is smoothed, while in Unity GetAxisRaw is the
        /// unsmoothed value and can differ from GetAxis while a key is being pressed or released.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        public static bool GetMouseButton(int button) { return button >= 0 && button < s_Mouse.Length && s_Mouse[button]; }
        public static bool GetMouseButtonDown(int button) { return GetMouseButton(button) && !s_PrevMouse[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < s_Mouse.Length && !s_Mouse[button] && s_PrevMouse[button]; }
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static bool anyKey { get { return s_Keys.Count > 0 || s_Buttons.Count > 0 || s_Mouse.Any(b => b); } }
        public static bool anyKeyDown
        {
            get
            {
                foreach (KeyCode k in s_Keys) if (!s_PrevKeys.Contains(k)) return true;
                foreach (string b in s_Buttons) if (!s_PrevButtons.Contains(b)) return true;
                for (int i = 0; i < s_Mouse.Length; i++) if (s_Mouse[i] && !s_PrevMouse[i]) return true;
                return false;
            }
        }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }
        public static bool touchSupported { get { return Application.isMobilePlatform; } }

        public static string[] GetJoystickNames() { return (string[])s_JoystickNames.Clone(); }
    }

    // Unity's key names for Input.GetKey(string): "a", "1", "space", "left shift", "up", "f1", "[1]", "joystick button 0", "mouse 0" ...
    static class KeyNames
    {
        static Dictionary<string, KeyCode> s_Names;

        internal static KeyCode Parse(string name)
        {
            if (s_Names == null) s_Names = Build();
            KeyCode key;
            if (name != null && s_Names.TryGetValue(name.Trim().ToLowerInvariant(), out key)) return key;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        static Dictionary<string, KeyCode> Build()
        {
            var n = new Dictionary<string, KeyCode>();
            for (char c = 'a'; c <= 'z'; c++) n[c.ToString()] = KeyCode.A + (c - 'a');
            for (int i = 0; i <= 9; i++) { n[i.ToString()] = KeyCode.Alpha0 + i; n["[" + i + "]"] = KeyCode.Keypad0 + i; }
            for (int i = 1; i <= 15; i++) n["f" + i] = KeyCode.F1 + (i - 1);
            for (int i = 0; i <= 6; i++) n["mouse " + i] = KeyCode.Mouse0 + i;
            for (int b = 0; b < 20; b++)
            {
                n["joystick button " + b] = KeyCode.JoystickButton0 + b;
                for (int pad = 1; pad <= 8; pad++) n["joystick " + pad + " button " + b] = KeyCode.JoystickButton0 + b + 20 * pad;
            }
            n["up"] = KeyCode.UpArrow; n["down"] = KeyCode.DownArrow; n["left"] = KeyCode.LeftArrow; n["right"] = KeyCode.RightArrow;
            n["space"] = KeyCode.Space; n["return"] = KeyCode.Return; n["enter"] = KeyCode.KeypadEnter; n["escape"] = KeyCode.Escape;
            n["backspace"] = KeyCode.Backspace; n["tab"] = KeyCode.Tab; n["delete"] = KeyCode.Delete; n["insert"] = KeyCode.Insert;
            n["home"] = KeyCode.Home; n["end"] = KeyCode.End; n["page up"] = KeyCode.PageUp; n["page down"] = KeyCode.PageDown;
            n["left shift"] = KeyCode.LeftShift; n["right shift"] = KeyCode.RightShift;
            n["left ctrl"] = KeyCode.LeftControl; n["right ctrl"] = KeyCode.RightControl;
            n["left alt"] = KeyCode.LeftAlt; n["right alt"] = KeyCode.RightAlt;
            n["left cmd"] = KeyCode.LeftCommand; n["right cmd"] = KeyCode.RightCommand;
            n["caps lock"] = KeyCode.CapsLock; n["numlock"] = KeyCode.Numlock; n["pause"] = KeyCode.Pause;
            n["-"] = KeyCode.Minus; n["="] = KeyCode.Equals; n[","] = KeyCode.Comma; n["."] = KeyCode.Period; n["/"] = KeyCode.Slash;
            n[";"] = KeyCode.Semicolon; n["'"] = KeyCode.Quote; n["["] = KeyCode.LeftBracket; n["]"] = KeyCode.RightBracket;
            n["\\"] = KeyCode.Backslash; n["`"] = KeyCode.BackQuote;
            n["[+]"] = KeyCode.KeypadPlus; n["[-]"] = KeyCode.KeypadMinus; n["[*]"] = KeyCode.KeypadMultiply;
            n["[/]"] = KeyCode.KeypadDivide; n["[.]"] = KeyCode.KeypadPeriod; n["[=]"] = KeyCode.KeypadEquals;
            return n;
        }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    /// <summary>
    /// Only these fields exist in this stub, while Unity's Touch also carries pressure, radius,
    /// altitude, azimuth and touch type.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310,
        LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
        JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13,
        JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button6,
        Joystick1Button7, Joystick1Button8, Joystick1Button9, Joystick1Button10, Joystick1Button11, Joystick1Button12, Joystick1Button13,
        Joystick1Button14, Joystick1Button15, Joystick1Button16, Joystick1Button17, Joystick1Button18, Joystick1Button19,
        Joystick2Button0 = 370, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4, Joystick2Button5, Joystick2Button6,
        Joystick2Button7, Joystick2Button8, Joystick2Button9, Joystick2Button10, Joystick2Button11, Joystick2Button12, Joystick2Button13,
        Joystick2Button14, Joystick2Button15, Joystick2Button16, Joystick2Button17, Joystick2Button18, Joystick2Button19,
        Joystick3Button0 = 390, Joystick3Button1, Joystick3Button2, Joystick3Button3, Joystick3Button4, Joystick3Button5, Joystick3Button6,
        Joystick3Button7, Joystick3Button8, Joystick3Button9, Joystick3Button10, Joystick3Button11, Joystick3Button12, Joystick3Button13,
        Joystick3Button14, Joystick3Button15, Joystick3Button16, Joystick3Button17, Joystick3Button18, Joystick3Button19,
        Joystick4Button0 = 410, Joystick4Button1, Joystick4Button2, Joystick4Button3, Joystick4Button4, Joystick4Button5, Joystick4Button6,
        Joystick4Button7, Joystick4Button8, Joystick4Button9, Joystick4Button10, Joystick4Button11, Joystick4Button12, Joystick4Button13,
        Joystick4Button14, Joystick4Button15, Joystick4Button16, Joystick4Button17, Joystick4Button18, Joystick4Button19,
        /// <summary>
        /// Joysticks 5 to 8 have only button 0 named here, while Unity names buttons 0 to 19 for
        /// each of them. Their other buttons still exist as unnamed values, 20 apart per pad, which
        /// Held and KeyNames compute.
        /// </summary>
        Joystick5Button0 = 430, Joystick6Button0 = 450, Joystick7Button0 = 470, Joystick8Button0 = 490
    }
}
