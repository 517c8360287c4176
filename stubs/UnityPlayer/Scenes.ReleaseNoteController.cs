// Stand-in for the release-notes window's prefab (not available here): the list's item template is a prefab holding a
// note item, its title the label of its button and its unread mark a word.
using Brirovel.UI;
using DraneTia;
using TMPro;
using UnityEngine;
using UnityEngine.Host;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillReleaseNoteController(string root)
        {
            var item = Engine.CreatePrefab("NoteInfoItem", typeof(NoteInfoItem)).GetComponent<NoteInfoItem>();
            item.version.transform.SetParent(item.readButton.transform, false);
            item.unreadIcon.AddComponent<TextMeshProUGUI>().text = "mới";
            Set(Player.Find(root).GetComponent<ReleaseNoteController>().noteController, "itemDelegate", item.gameObject);
        }
    }
}
