// Stand-in for the invite list's prefab (not available here): the list's item template is a prefab holding an invite
// item with its name and delete button.
using Brirovel.UI;
using DraneTia;
using UnityEngine;
using UnityEngine.Host;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillInviteListController(string root)
        {
            GameObject item = Engine.CreatePrefab("InviteInfoItem", typeof(InviteInfoItem));
            Set(Player.Find(root).GetComponent<InviteListController>().inviteController, "itemDelegate", item);
        }
    }
}
