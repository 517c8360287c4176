// Stand-in for the RoomUI scene file (not available here): the NPC dialogs with labelled buttons (the plain dialog has
// no certificate buttons), the room panels hidden until the dialog opens them.
using TMPro;
using UnityEngine;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillRoomUI()
        {
            Inactive("RoomUI/masterDuongDialog", "RoomUI/list", "RoomUI/create", "RoomUI/find", "RoomUI/joinWithPass", "RoomUI/notify");
            Component dialog = Owner("RoomUI/dialog", "btnCertificatePractice");
            Set(dialog, "btnCertificatePractice", null);
            Set(dialog, "btnCertificateCompetition", null);
            Labels("RoomUI/dialog/btnYes", "RoomUI/dialog/btnNo", "RoomUI/masterDuongDialog/btnYes", "RoomUI/masterDuongDialog/btnNo",
                "RoomUI/masterDuongDialog/btnCertificatePractice", "RoomUI/masterDuongDialog/btnCertificateCompetition");
        }

        // A text under each button, which the code sets as the button's label.
        private static void Labels(params string[] buttonPaths)
        {
            foreach (string path in buttonPaths)
            {
                var label = new GameObject("txt");
                label.transform.SetParent(Player.Find(path).transform, false);
                label.AddComponent<TextMeshProUGUI>();
            }
        }
    }
}
