// Stand-in for Unity's UnityEngine.Event (engine not available here): keyboard events only.
using System;

namespace UnityEngine
{
    public class Event
    {
        public KeyCode keyCode { get; set; }
        public char character { get; set; }

        // A single character gives that character and its key; otherwise a key name ("backspace", "return", "f1"...).
        public static Event KeyboardEvent(string key)
        {
            var e = new Event();
            // Unity reads modifier prefixes (&, ^, %, #) before the key; here "^a" is looked up as
            // a key name, logs an error and gives KeyCode.None.
            if (key.Length == 1)
            {
                char c = key[0];
                e.character = c;
                if (char.IsLetter(c) && c < 128) e.keyCode = Parse(char.ToUpperInvariant(c).ToString());
                else if (char.IsDigit(c)) e.keyCode = Parse("Alpha" + c);
                else if (Enum.IsDefined(typeof(KeyCode), (int)c)) e.keyCode = (KeyCode)c;
                return e;
            }
            switch (key.ToLowerInvariant())
            {
                case "space": e.character = ' '; e.keyCode = KeyCode.Space; break;
                case "return": e.character = '\n'; e.keyCode = KeyCode.Return; break;
                case "enter": e.character = '\n'; e.keyCode = KeyCode.KeypadEnter; break;
                case "tab": e.character = '\t'; e.keyCode = KeyCode.Tab; break;
                default: e.keyCode = Parse(key); break;
            }
            return e;
        }

        private static KeyCode Parse(string name)
        {
            if (Enum.TryParse(name, true, out KeyCode code)) return code;
            Debug.LogError("Unable to find key name that matches '" + name + "'");
            return KeyCode.None;
        }
    }
}
