// Stand-in for TextMeshPro's TMPro.TMP_Text (package not available here).
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        private string _text = "";
        private float _fontSize = 36f;
        private FontStyles _fontStyle;
        private TextAlignmentOptions _alignment = TextAlignmentOptions.TopLeft;

        public virtual string text
        {
            get => _text;
            set => _text = value ?? "";
        }

        public float fontSize
        {
            get => _fontSize;
            set => _fontSize = value;
        }

        public FontStyles fontStyle
        {
            get => _fontStyle;
            set => _fontStyle = value;
        }

        public TextAlignmentOptions alignment
        {
            get => _alignment;
            set => _alignment = value;
        }

        public void SetText(string sourceText, bool syncTextInputBox = true)
        {
            // syncTextInputBox is ignored, and no mesh is ever built.
            text = sourceText;
        }

        public virtual void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
        {
        }
    }
}
