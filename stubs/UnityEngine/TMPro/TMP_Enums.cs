// Stand-in for TextMeshPro's TMPro.FontStyles and TMPro.TextAlignmentOptions (package not available here).
using System;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4
    }

    public enum TextAlignmentOptions
    {
        TopLeft = 257,
        Left = 513,
        Center = 514,
        Right = 516
    }
}
