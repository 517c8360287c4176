// Stand-in for the Friend scene file (not available here): the friend screen's panels and popups, its row prefab,
// and the older friend screen's notices, row example and popups.
using System.Collections.Generic;
using AddFriend;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

namespace UnityPlayer
{
    internal static partial class Scenes
    {
        private static void FillFriend()
        {
            Under("UIFriend/friendNumber", "UIFriend/txtFriendNumber");
            Under("UIFriend/friendSearch", "UIFriend/ipfSearch", "UIFriend/btnSearch", "UIFriend/btnCancelSearch");
            Under("UIFriend/objSearch", "UIFriend/objShortSearch");
            Under("UIFriend/objBtnReturn", "UIFriend/btnReturn", "UIFriend/txtResultSearch");
            Under("UIFriend/popupListNull", "UIFriend/btnPopupFindFriend");
            Under("UIFriend/popupNoResult", "UIFriend/btnPopupNoResultFindFriend");
            Under("UIFriend/popupConfirmDelete", "UIFriend/txtPopupUnFriendTittle", "UIFriend/btnPopupConfirmUnFriend", "UIFriend/btnPopupCancelUnFriend");
            Under("UIFriend/popupAddFriendMessage", "UIFriend/rectPopupAddFriendMessage", "UIFriend/txtPopupAddFriendTittle", "UIFriend/ipfAddFriendMess",
                "UIFriend/btnPopupConfirmAddFriend", "UIFriend/btnPopupCancelAddFriend");
            Under("UIFriend/objBottom", "UIFriend/btnRemoveMissFriend", "UIFriend/btnQuickSendGift", "UIFriend/btnQuickReceiveGift",
                "UIFriend/btnRejectAll", "UIFriend/btnAcceptAll", "UIFriend/btnCancelAll");
            FriendNotice("UIFriend/objShortSearch", "Nhập ít nhất 3 ký tự để tìm bạn");
            FriendNotice("UIFriend/popupListNull", "Danh sách trống");
            FriendNotice("UIFriend/popupNoResult", "Người bạn muốn tìm không tồn tại, hãy thử lại với tên đúng nhé!");
            Inactive("UIFriend/btnCancelSearch");

            // A row: the add button and the name shown with it, the request message in its bubble, three gift-button looks.
            GameObject cell = Engine.CreatePrefab("UIFriendCellView", typeof(UIFriendCellView));
            Transform row = cell.transform.Find("row");
            row.Find("btnAddFriend").SetParent(row.Find("objAddFriend"), false);
            row.Find("txtNameOnFindFriend").SetParent(row.Find("objAddFriend"), false);
            row.Find("txtDescription").SetParent(row.Find("objMsgAddFriend"), false);
            Set(row.GetComponent<UIFriendRowView>(), "avatarBtnGifts", FriendSprites("giftNotReceived", "giftNotSent", "giftSent"));
            Set(Owner("UIFriend", "cellPrefab"), "cellPrefab", cell.GetComponent<UIFriendCellView>());

            // The older screen: its notices and popups start hidden (the friend-info popup stays up, as its Awake must run);
            // the new-request counter sits in its own badge.
            Under("AddFriendMainHandle/SearchFriendSwitch", "AddFriendMainHandle/searchSwitchBtn");
            Under("AddFriendMainHandle/MyFriendFuntions", "AddFriendMainHandle/quickSendBtn", "AddFriendMainHandle/quickReceiveBtn");
            var badge = new GameObject("newRequest");
            badge.transform.SetParent(Player.Find("AddFriendMainHandle").transform, false);
            Under("AddFriendMainHandle/newRequest", "AddFriendMainHandle/txtNewRequestNumber");
            FriendNotice("AddFriendMainHandle/notifyShortSearchChar", "Nhập ít nhất 3 ký tự để tìm bạn");
            Inactive("AddFriendMainHandle/newRequest", "AddFriendMainHandle/cancelSearchBtn", "AddFriendMainHandle/noResult", "AddFriendMainHandle/SearchFriendSwitch",
                "AddFriendMainHandle/searchTutorial", "AddFriendMainHandle/notifyShortSearchChar", "AddFriendMainHandle/confirmUnFriend",
                "AddFriendMainHandle/friendMessage");
            Set(Owner("AddFriendMainHandle", "characterDatas"), "characterDatas", new List<CharacterData>
            {
                new CharacterData { avatar = new Sprite { name = "avatar0" }, model = Engine.CreatePrefab("character0") }
            });

            // The row example is copied for every row, so it waits in a hidden holder; each mode shows its own buttons.
            var holder = new GameObject("examples");
            holder.transform.SetParent(Player.Find("AddFriendMainHandle").transform, false);
            Under("AddFriendMainHandle/examples", "AddFriendMainHandle/friendUnitExample");
            Inactive("AddFriendMainHandle/examples");
            Component unit = Owner("AddFriendMainHandle/friendUnitExample", "sendRqModes");
            Set(unit, "sendRqModes", FriendParts(unit, "sendRqtBtn"));
            Set(unit, "cancelRqModes", FriendParts(unit, "cancelRqBtn"));
            Set(unit, "waitConfirmRqModes", FriendParts(unit, "acceptBtn", "rejectBtn"));
            Set(unit, "friendModes", FriendParts(unit, "unFriendBtn", "chatBtn", "giftBtn"));
            Set(unit, "avatarBtnGifts", FriendSprites("giftNotReceived", "giftNotSent", "giftSent"));
        }

        // A notice panel's text.
        private static void FriendNotice(string path, string text)
        {
            var go = new GameObject("txtNotice");
            go.transform.SetParent(Player.Find(path).transform, false);
            go.AddComponent<Text>().text = text;
        }

        private static List<Sprite> FriendSprites(params string[] names)
        {
            // Each name becomes a Sprite that carries only that name, with no texture or rect.
            // This works only in this stub: Unity's own Sprite has no public constructor, and
            // sprites there come from Sprite.Create or imported assets.
            return new List<string>(names).ConvertAll(n => new Sprite { name = n });
        }

        private static List<GameObject> FriendParts(Component owner, params string[] children)
        {
            return new List<string>(children).ConvertAll(n => owner.transform.Find(n).gameObject);
        }
    }
}
