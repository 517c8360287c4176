// Stand-in for Unity's UnityEngine.UI.Text (engine not available here).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private string _text = "";
        private Font _font;
        private FontStyle _fontStyle;
        private int _fontSize = 14;

        public virtual string text
        {
            get => _text;
            set => _text = value ?? "";
        }

        public Font font
        {
            get => _font;
            set => _font = value;
        }

        public FontStyle fontStyle
        {
            get => _fontStyle;
            set => _fontStyle = value;
        }

        public int fontSize
        {
            get => _fontSize;
            set => _fontSize = value;
        }
    }
}
