// Stand-in for TextMeshPro's TMPro.TextMeshProUGUI (package not available here).
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
