// Stand-in for Unity's UnityEngine.Input and UnityEngine.KeyCode (engine not available here); key state is fed by
// Engine.PressKey and advanced each frame by Engine.Tick.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        internal static readonly List<KeyCode> s_Pending = new List<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Kept = new HashSet<KeyCode>();
        internal static float s_PendingScroll;
        private static float s_Scroll;

        public static string inputString { get; internal set; } = "";
        public static string compositionString { get; internal set; } = "";
        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKeyDown => s_Down.Count > 0;

        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        /// <summary>
        /// Returns the raw value at once, so it jumps between -1, 0 and 1; Unity's GetAxis eases
        /// toward the target over several frames for keyboard axes.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Pair(KeyCode.D, KeyCode.RightArrow) - Pair(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical":
                    return Pair(KeyCode.W, KeyCode.UpArrow) - Pair(KeyCode.S, KeyCode.DownArrow);
                // Fixed at 0 in this stub, while Unity returns the mouse movement since the last
                // frame.
                case "Mouse X":
                case "Mouse Y":
                    return 0f;
                case "Mouse ScrollWheel":
                    return s_Scroll;
                default:
                    throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        private static float Pair(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;

        // Runs at the start of each frame: last frame's keys go up (unless kept held), the queued presses go down.
        internal static void NextFrame()
        {
            s_Up.Clear();
            foreach (KeyCode k in new List<KeyCode>(s_Held))
            {
                if (!s_Kept.Contains(k))
                {
                    s_Held.Remove(k);
                    s_Up.Add(k);
                }
            }
            s_Down.Clear();
            var text = new System.Text.StringBuilder();
            lock (s_Pending)
            {
                foreach (KeyCode k in s_Pending)
                {
                    s_Down.Add(k);
                    s_Held.Add(k);
                    // Letters only come out lower case, since KeyCode.A is 97 and Shift is not
                    // applied; Unity's inputString holds the character actually typed.
                    char c = ToChar(k);
                    if (c != '\0')
                    {
                        text.Append(c);
                    }
                }
                s_Pending.Clear();
                s_Scroll = s_PendingScroll;
                s_PendingScroll = 0f;
            }
            inputString = text.ToString();
        }

        internal static void Clear()
        {
            s_Down.Clear();
            s_Held.Clear();
            s_Up.Clear();
            s_Kept.Clear();
            lock (s_Pending)
            {
                s_Pending.Clear();
                s_PendingScroll = 0f;
            }
            s_Scroll = 0f;
            inputString = "";
            compositionString = "";
            mousePosition = Vector3.zero;
        }

        private static char ToChar(KeyCode k)
        {
            int v = (int)k;
            if (v >= 32 && v <= 126)
            {
                return (char)v;
            }
            if (k >= KeyCode.Keypad0 && k <= KeyCode.Keypad9)
            {
                return (char)('0' + (k - KeyCode.Keypad0));
            }
            return k == KeyCode.Return || k == KeyCode.KeypadEnter ? '\n' : k == KeyCode.Backspace ? '\b' : '\0';
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Exclaim = 33,
        DoubleQuote = 34,
        Hash = 35,
        Dollar = 36,
        Percent = 37,
        Ampersand = 38,
        Quote = 39,
        LeftParen = 40,
        RightParen = 41,
        Asterisk = 42,
        Plus = 43,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58,
        Semicolon = 59,
        Less = 60,
        Equals = 61,
        Greater = 62,
        Question = 63,
        At = 64,
        LeftBracket = 91,
        Backslash = 92,
        RightBracket = 93,
        Caret = 94,
        Underscore = 95,
        BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftCurlyBracket = 123,
        Pipe = 124,
        RightCurlyBracket = 125,
        Tilde = 126,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266,
        KeypadDivide = 267,
        KeypadMultiply = 268,
        KeypadMinus = 269,
        KeypadPlus = 270,
        KeypadEnter = 271,
        KeypadEquals = 272,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Numlock = 300,
        CapsLock = 301,
        ScrollLock = 302,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
