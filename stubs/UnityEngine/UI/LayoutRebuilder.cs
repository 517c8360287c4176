// Stand-in for Unity's UnityEngine.UI.LayoutRebuilder (engine not available here).
namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
