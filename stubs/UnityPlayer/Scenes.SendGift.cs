// Stand-in for the SendGift scene file (not available here): the single-friend popup with its gift board, the hidden
// several-friends popup, one icon per gift type, and the gift prefab's highlight off.
using UnityEngine;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillSendGift()
        {
            Under("SendGiftManager/popupSendSingle", "SendGiftManager/giftBoardToSendSingle", "SendGiftManager/imgHeadPlayerAvatar", "SendGiftManager/imgBodyPlayerAvatar",
                "SendGiftManager/playerNameText", "SendGiftManager/iconHeart", "SendGiftManager/closenessText", "SendGiftManager/imgHeadfriendAvatar",
                "SendGiftManager/imgBodyfriendAvatar", "SendGiftManager/friendNameText", "SendGiftManager/btnSend");
            Under("SendGiftManager/popupSendMultiple", "SendGiftManager/giftBoardToSendMultiple");
            Inactive("SendGiftManager/backGround", "SendGiftManager/popupSendSingle", "SendGiftManager/popupSendMultiple");
            Component manager = Owner("SendGiftManager", "giftIcons");
            Set(manager, "giftIcons", FriendSprites("gold", "silver", "exp", "item"));
            var gift = (Component)Field(manager.GetType(), "giftPrefab").GetValue(manager);
            gift.transform.Find("highLight").gameObject.SetActive(false);
        }
    }
}
