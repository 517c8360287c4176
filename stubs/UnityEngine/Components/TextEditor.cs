// Stand-in for Unity's UnityEngine.TextEditor and GUIUtility clipboard (engine not available here).
using System;

namespace UnityEngine
{
    public class TextEditor
    {
        private string _text = "";

        public string text
        {
            get => _text;
            set
            {
                _text = value ?? "";
                cursorIndex = Math.Min(cursorIndex, _text.Length);
                selectIndex = Math.Min(selectIndex, _text.Length);
            }
        }

        public int cursorIndex { get; set; }
        public int selectIndex { get; set; }

        public void SelectAll()
        {
            cursorIndex = 0;
            selectIndex = _text.Length;
        }

        // Copies the selected part of the text to the clipboard; nothing when no text is selected.
        public void Copy()
        {
            if (cursorIndex == selectIndex) return;
            int start = Math.Min(cursorIndex, selectIndex);
            GUIUtility.systemCopyBuffer = _text.Substring(start, Math.Abs(cursorIndex - selectIndex));
        }
    }

    public static class GUIUtility
    {
        // The clipboard: plain state read by the host and tests.
        public static string systemCopyBuffer { get; set; } = "";
    }
}
