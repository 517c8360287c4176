// Stand-in for TextMeshPro's TMPro.TextMeshPro (package not available here).
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
