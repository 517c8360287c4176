/*
 * These xUnit tests drive the game client through its Friend, SendGift and ReceiveGift screens.
 * The helpers seed friendships, requests and gifts straight into the in-process server's State,
 * always under State.Sync, and the tests then check both the client's Screen dump and the server's
 * collections. When the first fetch must include seeded data, it is seeded before the screen
 * opens. When a later fetch or a push is under test, it is seeded afterwards and a tab click
 * triggers the refetch. Some tests also run a SecondPlayer from text commands, so a change made on
 * one client can be watched arriving live on the other.
 */
extern alias server;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityPlayer;
using Xunit;
using ServerState = server::GameServer.State;

namespace Game.Tests
{
    // Friends and gifts between friends: the Friend screen, its older AddFriend screen that
    // listens to the live FRIEND pushes, and the SendGift and ReceiveGift popups.
    public class FriendTests : GameTest
    {
        /// <summary>
        /// Path prefix of the older AddFriend screen, which is loaded in the same scene as
        /// UIFriend.
        /// </summary>
        private const string Older = "AddFriendMainHandle/";
        /// <summary>
        /// The row cloned from friendUnitExample in that screen's list. It carries no #n suffix, so
        /// the tests that use it keep one row at a time and detect its removal with
        /// !Shows(OlderRow).
        /// </summary>
        private const string OlderRow = "AddFriendMainHandle/friendList/friendUnitExample(Clone)/";

        /// <summary>
        /// Resolves a test user name to the server's User record. Tests compare its Id against
        /// request, gift and friendship entries.
        /// </summary>
        private server::GameServer.User U(string name) => Server.User(name);

        private void Befriend(string a, string b)
        {
            lock (Server.State.Sync)
            {
                // Friendship is one entry per pair, keyed by PairKey of both ids and stamped with
                // the current UTC time.
                Server.State.Friends[ServerState.PairKey(U(a).Id, U(b).Id)] = DateTime.UtcNow;
            }
        }

        private void Request(string from, string to, string message = "")
        {
            lock (Server.State.Sync)
            {
                // Appended without any duplicate check. From is the sender and To the receiver,
                // and the message defaults to empty.
                Server.State.Requests.Add(new ServerState.FriendRequest { From = U(from).Id, To = U(to).Id, Message = message });
            }
        }

        private void Gift(string from, string to, string giftId = "gift-gold")
        {
            lock (Server.State.Sync)
            {
                // The gift is taken from the seed catalogue by id, and First throws if the id is
                // absent. Received is left unset, so the record counts as pending until the tests
                // or the client mark it.
                Server.State.Gifts.Add(new ServerState.GiftRecord
                {
                    From = U(from).Id, To = U(to).Id, Gift = Server.State.Seed.Gifts.First(g => g.Id == giftId), Time = DateTime.UtcNow
                });
            }
        }

        private bool Friends(string a, string b)
        {
            lock (Server.State.Sync)
            {
                // IsFriend is asked with both User objects, so friendship is checked the same way
                // the server decides it.
                return Server.State.IsFriend(U(a), U(b));
            }
        }

        private int Requests(Func<ServerState.FriendRequest, bool> which)
        {
            lock (Server.State.Sync)
            {
                // The predicate runs inside the lock. Callers pass filters such as r => r.From ==
                // U("nam").Id.
                return Server.State.Requests.Count(which);
            }
        }

        /// <summary>
        /// Uses activeInHierarchy, so an object under an inactive parent also counts as not active.
        /// </summary>
        private bool Active(string path) => Player.Find(path).activeInHierarchy;

        /// <summary>
        /// IsInteractable also reports false when a parent CanvasGroup blocks interaction, not only
        /// when the Selectable itself is disabled.
        /// </summary>
        private bool Interactable(string path) => Player.Find(path).GetComponent<Selectable>().IsInteractable();

        /// <summary>
        /// Builds the tab counter text, e.g. Count("Lời mời", 3) gives "Lời mời:
        /// &lt;color=#86DF18&gt;3&lt;/color&gt;". WaitForText on it therefore waits for a list's
        /// count to change.
        /// </summary>
        private static string Count(string label, int n) => label + ": <color=#86DF18>" + n + "</color>";

        // UIGlobal's friend button, then both screens have the answer of their first tab (my friends).
        private void OpenFriends(string user = "nam")
        {
            EnterWorld(user);
            ShowFriends();
        }

        private void ShowFriends()
        {
            Player.Click("btnFriend");
            // Waits up to 10 seconds until the scene is loaded, the new screen shows its counter
            // and the older screen's myFriendBtn is interactable.
            WaitFor(() => IsLoaded("Friend") && Shows("UIFriend/friendNumber/txtFriendNumber") && Interactable(Older + "myFriendBtn"), 10, "the Friend scene");
        }

        private void Search(string text)
        {
            // Types and submits without waiting. Each caller waits for its own expected result.
            Player.Type("ipfSearch", text);
            Player.Click("btnSearch");
        }

        private static void OpenFriends(SecondPlayer other)
        {
            // A SecondPlayer is driven by text commands. Readiness is the scene list reported on
            // its screen, followed by a fixed half-second pause before the caller's next command.
            other.Run("click btnFriend");
            other.WaitForText("scenes: MainGame (active), UIGlobal, Friend");
            other.Run("wait 0.5");
        }

        [Fact]
        public void BrowsesFriendsReceivedAndSentRequestsWithCountersAndAnEmptyListPopup()
        {
            OpenFriends();
            // Nothing is seeded yet, so the my-friends tab comes back empty and the empty-list
            // popup shows.
            WaitFor(() => Active("UIFriend/popupListNull"), 5, "empty list popup");
            Assert.Contains("Danh sách trống", Screen);

            // Seeded after the screen opened. Each tab click below fetches again, so the lists
            // pick these up.
            Befriend("nam", "chi");
            Request("dung", "nam", "Chào Nam");
            Request("nam", "giang");
            Request("nam", "hoa");
            Player.Click("UIFriend/btnFriendRequest");
            // Only dung's request is addressed to nam, so the received counter is 1 and shows
            // dung's message.
            WaitForText(Count("Lời mời", 1));
            Assert.Contains("Friend 0/row/txtName \"DUNG\"", Screen);
            Assert.Contains("objMsgAddFriend/txtDescription \"Chào Nam\"", Screen);
            // Accept-all and reject-all are enabled once the received list has a row.
            Assert.True(Interactable("btnAcceptAll") && Interactable("btnRejectAll"));

            Player.Click("UIFriend/btnSendRequest");
            // The two requests nam sent, to giang and hoa. HOA is the second row, index 1.
            WaitForText(Count("Đã gửi", 2));
            Assert.Contains("Friend 1/row/txtName \"HOA\"", Screen);

            Player.Click("UIFriend/btnMyFriend");
            // The friend counter also shows the limit, "/50", after the count.
            WaitForText(Count("Bạn bè", 1) + "<color=white>/50</color>");
            Assert.Contains("Friend 0/row/txtName \"CHI\"", Screen);
            // Returning to a filled tab hides the empty-list popup again.
            Assert.False(Active("UIFriend/popupListNull"));
        }

        [Fact]
        public void SearchNeedsThreeCharactersAndOffersTheActionOfEachRelationship()
        {
            Befriend("nam", "chi");
            Request("dung", "nam");
            Request("nam", "giang");
            OpenFriends();
            Player.Click("UIFriend/btnAddFriend");
            Search("ch");
            // Two characters are too few, so the short-search notice shows.
            Assert.True(Active("UIFriend/objSearch/objShortSearch"));
            Search("xyz");
            // Three characters that match no user open the no-result popup with a count of 0.
            WaitFor(() => Active("UIFriend/popupNoResult"), 5, "no-result popup");
            Assert.Contains("Kết quả tìm kiếm (0 bạn)", Screen);

            Player.Click("btnReturn");
            (string Name, string[] Buttons)[] cases =
            {
                ("hoa", new[] { "objAddFriend/btnAddFriend" }),
                ("gia", new[] { "btnCancelRequest", "btnSendRequest" }),
                ("dun", new[] { "btnAccept", "btnReject" }),
                ("chi", new[] { "btnSendGift", "btnChat", "btnUnFriend" }),
            };
            // Each case searches a three-letter prefix and expects the exact set of buttons on the
            // first row: no relation (hoa), a sent request (giang), a received request (dung) and
            // a friend (chi).
            foreach (var (name, buttons) in cases)
            {
                Search(name);
                WaitForText("row/txtName \"" + name.ToUpper());
                // Takes dump lines starting "[button", which also matches "[button-disabled]",
                // that belong to row 0. It keeps the path after "Friend 0/row/" up to the first
                // space, e.g. "btnAccept" or "objAddFriend/btnAddFriend".
                string[] shown = Screen.Split('\n').Where(l => l.StartsWith("[button") && l.Contains("Friend 0/row/"))
                    .Select(l => l.Split("Friend 0/row/")[1].Split(' ')[0]).ToArray();
                // Both sides are sorted, so only the set of buttons is compared, not their order.
                Assert.Equal(buttons.OrderBy(b => b), shown.OrderBy(b => b));
            }
        }

        [Fact]
        public void RequestWithAMessageReachesTheOtherPlayerLive()
        {
            EnterWorld();
            using var other = new SecondPlayer();
            other.EnterWorld("binh");
            OpenFriends(other);
            // The other player switches its older screen to the received list, where nam's request
            // should appear live.
            other.Run("click " + Older + "friendRqRecvListBtn");

            ShowFriends();
            Player.Click("UIFriend/btnAddFriend");
            Search("bin");
            WaitForText("Friend 0/row/txtName \"BINH\"");
            Player.Click("Friend 0/row/objAddFriend/btnAddFriend");
            // The confirmation popup names the recipient before the message is typed.
            Assert.Contains("kết bạn với </color><b><color=#002FD9>Binh", Screen);
            Player.Type("ipfAddFriendMess", "Chào Bình & kết bạn nhé");
            Player.Click("btnPopupConfirmAddFriend");
            WaitForText("Friend 0/row/btnCancelRequest");
            // Exactly one request is stored, with the message unchanged, ampersand included.
            Assert.Equal(1, Requests(r => r.From == U("nam").Id && r.To == U("binh").Id && r.Message == "Chào Bình & kết bạn nhé"));

            // The push reaches binh's older screen row with the message, and binh's new received
            // tab lists NAM too.
            other.WaitForText("friendUnitExample(Clone)/messTxt \"Chào Bình & kết bạn nhé\"");
            other.Run("click UIFriend/btnFriendRequest");
            other.WaitForText("Friend 0/row/txtName \"NAM\"");
        }

        [Fact]
        public void ASecondRequestShowsTheServersMessage()
        {
            Request("nam", "giang");
            OpenFriends();
            Player.Click("UIFriend/btnSendRequest");
            WaitForText("Friend 0/row/txtName \"GIANG\"");
            // The sent row's button sends again to giang, who already has nam's request pending.
            Player.Click("Friend 0/row/btnSendRequest");
            Player.Click("btnPopupConfirmAddFriend");
            WaitForText("NoticePopup(Clone)/txtContent \"Đã có lời mời kết bạn\"");
            // The server refuses the duplicate, so nam still has one stored request.
            Assert.Equal(1, Requests(r => r.From == U("nam").Id));
        }

        [Fact]
        public void CancelsOneSentRequestThenAll()
        {
            Request("nam", "chi");
            Request("nam", "dung");
            Request("nam", "giang");
            OpenFriends();
            Player.Click("UIFriend/btnSendRequest");
            WaitForText(Count("Đã gửi", 3));
            // Cancel-all is enabled once the sent list has rows.
            Assert.True(Interactable("btnCancelAll"), "cancel-all is enabled once the sent list has rows");
            Player.Click("Friend 0/row/btnCancelRequest");
            WaitForText(Count("Đã gửi", 2));
            // Cancelling row 0 removed the request to chi.
            Assert.Equal(0, Requests(r => r.To == U("chi").Id));

            Player.Click("btnCancelAll");
            WaitFor(() => Active("UIFriend/popupListNull"), 5, "empty sent list");
            Assert.Equal(0, Requests(r => r.From == U("nam").Id));
        }

        [Fact]
        public void AcceptsOneRequestThenAll()
        {
            Request("chi", "nam");
            Request("dung", "nam");
            Request("giang", "nam");
            OpenFriends();
            Player.Click("UIFriend/btnFriendRequest");
            WaitForText(Count("Lời mời", 3));
            // Row 1 is dung's request, so only nam and dung become friends here and chi stays
            // pending.
            Player.Click("Friend 1/row/btnAccept");
            WaitForText(Count("Lời mời", 2));
            Assert.True(Friends("nam", "dung"));
            Assert.False(Friends("nam", "chi"));

            Player.Click("btnAcceptAll");
            WaitFor(() => Active("UIFriend/popupListNull"), 5, "empty received list");
            // Accept-all turns both remaining requests into friendships and leaves nothing
            // addressed to nam.
            Assert.True(Friends("nam", "chi") && Friends("nam", "giang"));
            Assert.Equal(0, Requests(r => r.To == U("nam").Id));
        }

        [Fact]
        public void RejectsOneRequestThenAll()
        {
            Request("chi", "nam");
            Request("dung", "nam");
            Request("giang", "nam");
            OpenFriends();
            Player.Click("UIFriend/btnFriendRequest");
            WaitForText(Count("Lời mời", 3));
            Player.Click("Friend 0/row/btnReject");
            WaitForText(Count("Lời mời", 2));
            // Row 0 was chi's request, and rejecting deletes it.
            Assert.Equal(0, Requests(r => r.From == U("chi").Id));

            Player.Click("btnRejectAll");
            WaitFor(() => Active("UIFriend/popupListNull"), 5, "empty received list");
            Assert.Equal(0, Requests(r => r.To == U("nam").Id));
            // Rejecting deletes requests without ever creating a friendship.
            Assert.False(Friends("nam", "chi") || Friends("nam", "dung") || Friends("nam", "giang"));
        }

        [Fact]
        public void UnfriendsOnlyAfterTheConfirmation()
        {
            Befriend("nam", "chi");
            Befriend("nam", "dung");
            OpenFriends();
            WaitForText(Count("Bạn bè", 2));
            Player.Click("Friend 0/row/btnUnFriend");
            Assert.Contains("Bạn có muốn xóa <b><color=#002FD9>Chi</color></b> khỏi danh sách bạn bè?", Screen);
            // Cancelling the confirmation keeps the row and the friendship. Only
            // btnPopupConfirmUnFriend removes it.
            Player.Click("btnPopupCancelUnFriend");
            WaitForText("Friend 0/row/btnUnFriend");
            Assert.True(Friends("nam", "chi"));

            Player.Click("Friend 0/row/btnUnFriend");
            Player.Click("btnPopupConfirmUnFriend");
            WaitForText(Count("Bạn bè", 1));
            Assert.False(Friends("nam", "chi"));
            Assert.Contains("Friend 0/row/txtName \"DUNG\"", Screen);
        }

        [Fact]
        public void ChatButtonClosesFriendAndOpensChatOnThatFriend()
        {
            Befriend("nam", "chi");
            OpenFriends();
            WaitForText("Friend 0/row/txtName \"CHI\"");
            Player.Click("Friend 0/row/btnChat");
            // The chat button unloads Friend while loading Chat.
            WaitFor(() => IsLoaded("Chat") && !IsLoaded("Friend"), 10, "Chat in place of Friend");
            // The chat opens on the friend whose row was clicked, checked by the server id held in
            // ChatData.
            Assert.Equal(U("chi").Id, Chat.ChatData.Instance.PrivateFriendData.userId);
        }

        [Fact]
        public void LivePushesUpdateTheOlderScreensRowsAndCounter()
        {
            // The request exists before either player logs in, so binh's received tab lists it on
            // first fetch.
            Request("nam", "binh");
            OpenFriends();
            using var other = new SecondPlayer();
            other.EnterWorld("binh");
            OpenFriends(other);

            other.Run("click UIFriend/btnFriendRequest");
            other.WaitForText("Friend 0/row/txtName \"NAM\"");
            other.Run("click Friend 0/row/btnAccept");
            // Waits first for the server to record the friendship, then for nam's older screen to
            // gain the pushed row with its unfriend button.
            WaitFor(() => Friends("nam", "binh"), 5, "the accepted request");
            WaitForText(OlderRow + "name \"BINH\"");
            Assert.True(Active(OlderRow + "unFriendBtn"));

            other.Run("click UIFriend/btnMyFriend");
            other.WaitForText("Friend 0/row/btnUnFriend");
            other.Run("click Friend 0/row/btnUnFriend");
            other.Run("click btnPopupConfirmUnFriend");
            // Binh unfriends, and the push removes the row from nam's older screen.
            WaitFor(() => !Shows(OlderRow), 5, "the unfriended row removed");
            other.WaitForText("UIFriend/popupListNull/txtNotice");

            other.Run("click UIFriend/btnAddFriend");
            other.Run("type ipfSearch nam");
            other.Run("click btnSearch");
            other.WaitForText("Friend 0/row/objAddFriend/btnAddFriend");
            other.Run("click Friend 0/row/objAddFriend/btnAddFriend");
            other.Run("click btnPopupConfirmAddFriend");
            // Binh's new request raises the older screen's received counter to 1.
            WaitForText(Older + "newRequest/txtNewRequestNumber \"1\"");

            Player.Click(Older + "friendRqRecvListBtn");
            WaitForText(OlderRow + "name \"BINH\"");
            other.WaitForText("Friend 0/row/btnCancelRequest");
            other.Run("click Friend 0/row/btnCancelRequest");
            // Binh cancels the request, and the push removes it from nam's received list.
            WaitFor(() => !Shows(OlderRow), 5, "the cancelled request removed");

            // Seeded on the server with no push. The sent-tab click fetches it.
            Request("nam", "binh");
            Player.Click(Older + "friendRqSendListBtn");
            WaitForText(OlderRow + "name \"BINH\"");
            other.Run("click UIFriend/btnFriendRequest");
            other.WaitForText("Friend 0/row/btnReject");
            other.Run("click Friend 0/row/btnReject");
            // Binh rejects nam's request, and nam's sent list loses the row.
            WaitFor(() => !Shows(OlderRow), 5, "the declined request removed");
            other.WaitForText("UIFriend/popupListNull/txtNotice");

            // A search row re-moded by a live request accepts it once.
            Player.Click(Older + "searchTabBtn");
            Player.Type("txtSearchChar", "binh");
            Player.Key("Return");
            // Binh is not related to nam yet, so the search row first offers sendRqtBtn.
            WaitForText(OlderRow + "sendRqtBtn");
            other.Run("click UIFriend/btnAddFriend");
            other.Run("type ipfSearch nam");
            other.Run("click btnSearch");
            other.WaitForText("Friend 0/row/objAddFriend/btnAddFriend");
            other.Run("click Friend 0/row/objAddFriend/btnAddFriend");
            other.Run("click btnPopupConfirmAddFriend");
            // Binh's live request turns the same row into acceptBtn.
            WaitForText(OlderRow + "acceptBtn");
            Player.Click(OlderRow + "acceptBtn");
            WaitFor(() => Friends("nam", "binh") && Shows(OlderRow + "unFriendBtn"), 5, "accepted");
            Player.Wait(0.5f);
            // After half a second there is still no NoticePopup, so the accept reported no error.
            Assert.DoesNotContain("NoticePopup", Screen);
        }

        [Fact]
        public void OlderScreenFillsItsTabsSearchesAndActs()
        {
            Befriend("nam", "chi");
            Request("dung", "nam");
            Request("nam", "giang");
            OpenFriends();
            WaitForText(OlderRow + "name \"CHI\"");
            // The older screen's counter uses the same counter format as the new screen.
            Assert.Contains(Older + "txtFriendNumber \"" + Count("Bạn bè", 1), Screen);
            // Dung's request shows on the older screen's new-request badge.
            WaitForText(Older + "newRequest/txtNewRequestNumber \"1\"");

            Player.Click(Older + "friendRqRecvListBtn");
            WaitForText(OlderRow + "name \"DUNG\"");
            Player.Click(OlderRow + "acceptBtn");
            WaitFor(() => !Shows(OlderRow) && Friends("nam", "dung"), 5, "the accepted request leaves the list");
            // Accepting from the older screen raises no notice popup.
            Assert.DoesNotContain("NoticePopup", Screen);

            Player.Click(Older + "friendRqSendListBtn");
            WaitForText(OlderRow + "name \"GIANG\"");
            Player.Click(OlderRow + "cancelRqBtn");
            // Cancelling a sent request on the older screen asks through the confirmUnFriend
            // popup.
            Assert.Contains("confirmUnFriend/contents \"<color=white>Bạn có muốn xóa </color>Giang", Screen);
            Player.Click("confirmUnFriend/acceptBtn");
            WaitFor(() => !Shows(OlderRow) && Requests(r => r.From == U("nam").Id) == 0, 5, "the cancelled request leaves the list");

            Player.Click(Older + "searchTabBtn");
            Player.Type("txtSearchChar", "ho");
            Player.Click(Older + "searchFriendBtn");
            // Two characters show the older screen's short-search notice. Below, Return submits
            // the search just as the button does.
            Assert.True(Active(Older + "notifyShortSearchChar"));
            Player.Type("txtSearchChar", "hoa");
            Player.Key("Return");
            WaitForText(OlderRow + "name \"HOA\"");
            Player.Click(OlderRow + "sendRqtBtn");
            Player.Type("friendMessage/message", "Làm bạn nhé");
            Player.Click("friendMessage/acceptBtn");
            // After sending, the same row offers cancelRqBtn instead of sendRqtBtn.
            WaitFor(() => Active(OlderRow + "cancelRqBtn"), 5, "the row turned into a sent request");
            Assert.Equal(1, Requests(r => r.To == U("hoa").Id && r.Message == "Làm bạn nhé"));

            Player.Click(OlderRow + "inforBtn");
            Assert.Contains("FriendInfor/name \"HOA\"", Screen);
            // Closing FriendInfor hides it, and the info button can open it again.
            Player.Click("FriendInfor/closeBtn");
            Assert.False(Active("FriendInfor"));
            Player.Click(OlderRow + "inforBtn");
            Assert.True(Active("FriendInfor"));
        }

        [Fact]
        public void SendsAChosenGiftAndLocksThoseAboveMyLevel()
        {
            Befriend("nam", "chi");
            OpenFriends();
            WaitForText("Friend 0/row/txtName \"CHI\"");
            Player.Click("Friend 0/row/btnSendGift");
            WaitFor(() => IsLoaded("SendGift") && Shows("Gift(Clone)#3"), 10, "the gift catalogue");
            Assert.Contains("friendNameText \"Chi\"", Screen);
            // The assertion text pairs the level-10 gift with a level-5 player. Its requirement
            // text is shown as well.
            Assert.False(Interactable("Gift(Clone)#3/btnGift"), "the level-10 gift is locked for a level-5 player");
            Assert.Contains("Gift(Clone)#3/requireLevelText \"Yêu cầu LV10\"", Screen);
            Assert.True(Interactable("Gift(Clone)#2/btnGift"));
            // With no gift chosen, the send button is disabled.
            Assert.False(Interactable("SendGiftManager/popupSendSingle/btnSend"));
            // Calls the send handler directly, since the disabled button cannot be clicked, to
            // reach the notice asking for a choice.
            SendGiftManager.Instance.CallBtnSend();
            WaitForText("txtContent \"Bạn chưa chọn quà để tặng\"");
            Player.Click("NoticePopup(Clone)/btnCancel");

            // Gift(Clone)#1 is the gift whose id the server check below expects, gift-exp.
            Player.Click("Gift(Clone)#1/btnGift");
            Player.Click("SendGiftManager/popupSendSingle/btnSend");
            WaitFor(() => !IsLoaded("SendGift"), 5, "the popup closed");
            // After sending, the row's gift button is disabled for that friend.
            Assert.False(Interactable("Friend 0/row/btnSendGift"), "the row shows the gift as sent");
            lock (Server.State.Sync)
            {
                // Single requires exactly one gift record from nam to chi.
                Assert.Equal("gift-exp", Server.State.Gifts.Single(g => g.From == U("nam").Id && g.To == U("chi").Id).Gift.Id);
            }
        }

        [Fact]
        public void ReceivesTheGiftAFriendSentAndGoldIsRefreshed()
        {
            Befriend("nam", "chi");
            Gift("chi", "nam");
            OpenFriends();
            // Gold is 3,000 before the gift is received.
            WaitForText("UIGlobal/currency/txtGold \"3,000\"");
            // A pending gift from this friend makes the row's gift button open ReceiveGift instead
            // of SendGift.
            Player.Click("Friend 0/row/btnSendGift");
            WaitFor(() => IsLoaded("ReceiveGift") && Shows("receiveGiftFromAFriendPopup/valueOfGift \"50\""), 10, "the gift popup");
            Assert.Contains("<color=#52E1EE>Chi</color> đã tặng bạn gold", Screen);
            // The gold gift is worth 50, so gold goes 3,000 + 50 = 3,050 both on screen and on the
            // server.
            WaitForText("UIGlobal/currency/txtGold \"3,050\"");
            Assert.Equal(3050, U("nam").Gold);
            Player.Click("btnCloseReceiveFromAFriend");
            WaitFor(() => !IsLoaded("ReceiveGift"), 5, "the popup closed");
        }

        [Fact]
        public void ReceivesAllPendingGiftsOrSaysNoneAreLeft()
        {
            Befriend("nam", "chi");
            Befriend("nam", "dung");
            Gift("chi", "nam");
            OpenFriends();
            // Quick receive is enabled while chi's gift is pending.
            WaitFor(() => Interactable("btnQuickReceiveGift"), 5, "quick receive enabled");
            lock (Server.State.Sync)
            {
                // The gift is marked received on the server only, so the client's click finds
                // nothing left and no gold is added.
                Server.State.Gifts.ForEach(g => g.Received = true);
            }
            Player.Click("btnQuickReceiveGift");
            WaitForText("txtContent \"Đã nhận hết quà\"");
            Player.Click("NoticePopup(Clone)/btnCancel");
            // After the notice, quick receive becomes disabled.
            WaitFor(() => !Interactable("btnQuickReceiveGift"), 5, "quick receive disabled");

            Gift("chi", "nam");
            Gift("dung", "nam", "gift-exp");
            Player.Click("UIFriend/btnFriendRequest");
            // Switching tabs fetches again, picking up the two new gifts.
            Player.Click("UIFriend/btnMyFriend");
            WaitFor(() => Interactable("btnQuickReceiveGift"), 5, "quick receive enabled");
            Player.Click("btnQuickReceiveGift");
            // Two senders are counted. Dung is the second entry.
            WaitForText("numberReceive \"Bạn đã nhận được quà từ <color=#D85600>2</color> người\"");
            Assert.Contains("GiftInfo(Clone)#1/senderName \"Dung\"", Screen);
            // Only chi's gold gift adds gold, 3,000 + 50 = 3,050. Dung's gift-exp adds none, and
            // the first gift was marked received without credit.
            WaitForText("UIGlobal/currency/txtGold \"3,050\"");
            lock (Server.State.Sync)
            {
                // Every gift record, both old and new, ends up received.
                Assert.True(Server.State.Gifts.All(g => g.Received));
            }
        }
    }
}
