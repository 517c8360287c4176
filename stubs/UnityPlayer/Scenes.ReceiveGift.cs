// Stand-in for the ReceiveGift scene file (not available here): the one-gift popup and the several-gifts list popup,
// both hidden until filled, and the icons per gift type.
using UnityEngine;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillReceiveGift()
        {
            Under("ReceiveGiftPopupManager/receiveGiftFromAFriendPopup", "ReceiveGiftPopupManager/giftIcon", "ReceiveGiftPopupManager/valueOfGift",
                "ReceiveGiftPopupManager/sender", "ReceiveGiftPopupManager/btnCloseReceiveFromAFriend");
            Under("ReceiveGiftPopupManager/receiveGiftFromFriendsPopup", "ReceiveGiftPopupManager/numberReceive", "ReceiveGiftPopupManager/listGiftContent",
                "ReceiveGiftPopupManager/btnCloseReceiveFromFriends");
            Inactive("ReceiveGiftPopupManager/receiveGiftFromAFriendPopup", "ReceiveGiftPopupManager/receiveGiftFromFriendsPopup");
            Component manager = Owner("ReceiveGiftPopupManager", "bigIconGifts");
            Set(manager, "bigIconGifts", FriendSprites("gold", "silver", "exp", "item"));
            Set(manager, "smallGiftIcons", FriendSprites("gold", "silver", "exp", "item"));
        }
    }
}
