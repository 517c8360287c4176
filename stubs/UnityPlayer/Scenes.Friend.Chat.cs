// Stand-in for the Friend scene file (not available here): what the older friend list's chat button needs.
using System.Collections.Generic;
using UnityEngine;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        // A friend row of the older list shows one of three gift-button sprites; a row that arrives live (a request
        // accepted) opens a private chat from its chat button.
        private static void FillFriend_Chat()
        {
            var sprites = new List<Sprite> { new Sprite { name = "giftNotReceived" }, new Sprite { name = "giftNotSent" }, new Sprite { name = "giftSent" } };
            Set(Owner("AddFriendMainHandle/friendUnitExample", "avatarBtnGifts"), "avatarBtnGifts", sprites);
        }
    }
}
