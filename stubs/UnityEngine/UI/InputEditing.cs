// Stand-in for the text editing that Unity's InputField and TMP_InputField do (engine not available here).
using System;

namespace UnityEngine.UI
{
    internal static class InputEditing
    {
        // Applies one key event to text and its anchor/focus selection; true when the text changed.
        internal static bool Apply(Event e, ref string text, ref int anchor, ref int focus, int characterLimit)
        {
            int start = Math.Min(anchor, focus);
            int length = Math.Abs(anchor - focus);
            string edited;
            if (e.keyCode == KeyCode.Backspace || e.keyCode == KeyCode.Delete)
            {
                if (length == 0 && e.keyCode == KeyCode.Backspace && start > 0)
                {
                    start--;
                    length = 1;
                }
                else if (length == 0 && e.keyCode == KeyCode.Delete && start < text.Length)
                {
                    length = 1;
                }
                edited = text.Remove(start, length);
            }
            else if (e.character >= ' ' && e.character != (char)127)
            {
                if (characterLimit > 0 && text.Length - length >= characterLimit) return false;
                edited = text.Remove(start, length).Insert(start, e.character.ToString());
                start++;
            }
            else
            {
                // Arrow, Home and End keys end here with the text and selection unchanged, unlike
                // Unity's InputField, which moves the caret with them.
                return false;
            }
            anchor = focus = start;
            if (edited == text) return false;
            text = edited;
            return true;
        }

        internal static string Limit(string value, int characterLimit)
        {
            value = value ?? "";
            return characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value;
        }
    }
}
