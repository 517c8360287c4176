// Stand-in for the release-notes icon's prefab (not available here): its two looks, the plain and the new-notes icon,
// shown as words.
using TMPro;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillReleaseNoteIcon(string root)
        {
            Player.Find(root + "/defaultNotification").AddComponent<TextMeshProUGUI>().text = "Thông báo";
            Player.Find(root + "/newNotification").AddComponent<TextMeshProUGUI>().text = "Thông báo mới";
        }
    }
}
