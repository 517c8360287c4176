/*
 * Drives a game client (Player) against an in-process game server (Server.State, Server.Lobby) to
 * check the room list, room creation, joining, invitations, readiness, match start and leaving.
 * RoomTest supplies the shared steps: it makes rooms directly on the server, and it has other
 * players act through Ask, which hands actions straight to the lobby. OpenRooms walks the client
 * through the NPC's dialog to the list, entering the world first when needed. Server state is
 * shared with server threads, so the helpers read or change it under Server.State.Sync. Each test
 * then checks the Screen text dump and the server's rooms and members.
 */
extern alias server;
using System;
using System.Linq;
using System.Net.Sockets;
using Brirovel.Room;
using Newtonsoft.Json.Linq;
using UnityPlayer;
using Xunit;
using ServerRoom = server::GameServer.Room;
using Session = server::GameServer.Session;
using UserGameAction = server::Brirovel.Room.UserGameAction;

namespace Game.Tests
{
    // Rooms and the lobby of online typing and math battle.
    public class RoomTests : RoomTest
    {
        /// <summary>
        /// Runs once for each NPC with a room of that NPC's game and a room of the other game, so
        /// the list is checked to show only its own game's rooms.
        /// </summary>
        [Theory]
        [InlineData("objMathBattle", "MathBattleGame", "TypingGame")]
        [InlineData("objTypingOnline", "TypingGame", "MathBattleGame")]
        public void TheNpcOpensTheRoomListOfItsGame(string npc, string game, string otherGame)
        {
            MakeRoom("binh", "Phòng của Bình", game);
            MakeRoom("chi", "Phòng khác", otherGame);
            OpenRooms("nam", npc);
            Assert.Contains("roomName \"Phòng của Bình\"", Screen);
            Assert.Contains("ownerName \"Binh\"", Screen);
            // MakeRoom's default size 6 with one player per team gives six places, and the owner
            // is the one member so far, so the list reads 1/6.
            Assert.Contains("playerNumber \"1/6\"", Screen);
            Assert.DoesNotContain("Phòng khác", Screen);
        }

        [Fact]
        public void RefreshShowsTheRoomsMadeSince()
        {
            OpenRooms();
            // The list opens with no rooms, so a room made afterwards on the server shows only
            // after Refresh fetches the list again, which is why the last step waits for the text
            // rather than asserting it.
            Assert.DoesNotContain("RoomItem", Screen);
            MakeRoom("binh", "Phòng mới");
            Player.Click("RoomUI/list/btnRefresh");
            WaitForText("roomName \"Phòng mới\"");
        }

        [Fact]
        public void QuickJoinTakesAnOpenRoomOrSaysThereIsNone()
        {
            OpenRooms();
            Player.Click("RoomUI/list/btnQuickJoin");
            // With no room on the server, quick join answers with a notice that no room is
            // waiting, and the popup must be closed before the list takes clicks again.
            WaitForText("Hiện chưa có phòng nào đang chờ, hãy tạo phòng mới nhé!");
            Player.Click("NoticePopup(Clone)/btnCancel");
            // A password room is made first, so quick join must pass over it and pick the open
            // room made after it.
            MakeRoom("chi", "Có mật khẩu", password: "abc");
            var open = MakeRoom("binh", "Phòng mở");
            Player.Click("RoomUI/list/btnQuickJoin");
            // Both names on the room screen show that Nam landed in Binh's open room and not in
            // Chi's locked one.
            WaitFor(() => IsLoaded("MathBattleGame") && Shows("txtName \"Binh\"") && Shows("txtName \"Nam\""), 10, "the open room");
            Assert.True(InRoom(open, "nam"));
        }

        [Fact]
        public void ALockedRoomAsksForItsPassword()
        {
            var room = MakeRoom("binh", "Phòng khóa", password: "ab12");
            OpenRooms();
            Player.Click("RoomItem(Clone)/joinButton");
            // A prefix of the real password is wrong, so the join is refused and Nam stays out of
            // the room.
            Player.Type("RoomUI/joinWithPass/ipfPass", "ab");
            Player.Click("RoomUI/joinWithPass/btnJoin");
            WaitForText("Sai mật khẩu");
            Player.Click("NoticePopup(Clone)/btnCancel");
            Assert.False(InRoom(room, "nam"));
            // The password field is still there after the notice, so the right password can be
            // typed and sent again.
            Player.Type("RoomUI/joinWithPass/ipfPass", "ab12");
            Player.Click("RoomUI/joinWithPass/btnJoin");
            WaitFor(() => IsLoaded("MathBattleGame") && Shows("txtName \"Binh\""), 10, "the locked room");
            Assert.True(InRoom(room, "nam"));
        }

        [Fact]
        public void AFullRoomSaysSoAndTheListRefreshes()
        {
            // Size 2 gives a room of two places, shown as 1/2 while only the owner is in it.
            var room = MakeRoom("binh", "Hai người", size: 2);
            OpenRooms();
            Assert.Contains("playerNumber \"1/2\"", Screen);
            // Chi joins through the server, so Nam's list still shows the old count of 1/2 when
            // the join is clicked; the full-room notice and the list's refresh to 2/2 with a
            // disabled join button follow from that.
            Ask("chi", UserGameAction.REQUEST_JOIN_ROOM, new { RoomId = room.Id });
            Player.Click("RoomItem(Clone)/joinButton");
            WaitForText("Phòng đã đầy");
            WaitForText("playerNumber \"2/2\"");
            Assert.Contains("[button-disabled] RoomUI/list/content/RoomItem(Clone)/joinButton", Screen);
            Assert.False(InRoom(room, "nam"));
        }

        [Fact]
        public void ARoomWhoseMatchRunsIsNotOpen()
        {
            var room = MakeRoom("binh", "Đang thi", "TypingGame");
            MakeRoom("dung", "Phòng toán");
            OpenRooms("nam", "objTypingOnline");
            // Chi joins and readies so Binh's start can name Chi in the ready list.
            JoinReady("chi", room);
            Ask("binh", UserGameAction.START_GAME, new { ListUserIdReady = new[] { Server.User("chi").Id } });
            // Nam's list was loaded before the match started, so the room is still listed and the
            // join is answered with the notice that the room does not exist.
            Player.Click("RoomItem(Clone)/joinButton");
            WaitForText("Phòng không tồn tại");
            Player.Click("NoticePopup(Clone)/btnCancel");
            Player.Wait(1);
            // After the notice, the typing list still lists the started room and still leaves out
            // the math room made for the other NPC.
            Assert.Contains("roomName \"Đang thi\"", Screen);
            Assert.DoesNotContain("Phòng toán", Screen);
            Assert.False(InRoom(room, "nam"));
        }

        [Fact]
        public void ANormalRoomChecksEachFieldAndMakesMeItsOwner()
        {
            OpenRooms("binh", "objTypingOnline");
            Player.Click("RoomUI/list/btnCreateRoom");
            string form = "RoomUI/create/createNormal/";
            // Markup in the name is dropped from the field, leaving "ab", and the create button
            // stays disabled for that name.
            Player.Type(form + "ipfName", "<b>ab</b>");
            Assert.Contains("[input] " + form + "ipfName = \"ab\"", Screen);
            Assert.Contains("[button-disabled] " + form + "btnCreate", Screen);
            Player.Type(form + "ipfName", "Gõ nhanh");
            Player.Click(form + "tgPassword");
            // A password of "a!" keeps the create button disabled.
            Player.Type(form + "ipfPass", "a!");
            Assert.Contains("[button-disabled] " + form + "btnCreate", Screen);
            // The server keeps this as "ab12" (checked below), so the dash does not reach the
            // stored password.
            Player.Type(form + "ipfPass", "ab-12");
            Player.Click(form + "tgMaxPlayer");
            // 7 is over the 2 to 6 range, so the create is refused with the range notice and the
            // form stays open for a new value.
            Player.Type(form + "ipfMaxPlayer", "7");
            Player.Click(form + "btnCreate");
            WaitForText("Số người chơi phải nằm trong khoảng từ 2-6");
            Player.Click("NoticePopup(Clone)/btnCancel");
            Player.Type(form + "ipfMaxPlayer", "3");
            Player.Click(form + "btnCreate");
            // A room of the typing NPC still loads the MathBattleGame scene, and the start button
            // shows that Nam owns it.
            WaitFor(() => IsLoaded("MathBattleGame") && Shows("mathBattleStatus/btnStart"), 10, "my room");
            var room = Server.State.Rooms.Single();
            Assert.Equal(("Gõ nhanh", "ab12", 3, GameType.TypingGame.ToString()), (room.Name, room.Password, room.Capacity, room.Type.ToString()));
            Assert.Equal(Server.User("binh"), room.Owner);
        }

        [Fact]
        public void ATicketRoomAsksAnEntryTicketAndGivesTickets()
        {
            OpenRooms();
            Player.Click("RoomUI/list/btnCreateRoom");
            string form = "RoomUI/create/createTicket/";
            Player.Type(form + "ipfName", "Đấu vé");
            // Waits until the client's InventoryManager holds ticket data before the ticket toggle
            // and item dropdowns are used.
            WaitFor(() => InventoryManager.Instance.InventoryTicketDatas.Count > 0, 5, "my tickets");
            Player.Click(form + "tgRequireItem");
            Player.Type(form + "drItemSelection", "Vé đồng");
            Player.Type(form + "drRewardItems", "Vé đồng");
            // A reward count of 0 is refused with a notice that it must be more than 0; 1 is then
            // accepted.
            Player.Type(form + "ipfNumberPlayerReward", "0");
            Player.Type(form + "ipfAmountReward", "2");
            Player.Click(form + "btnCreate");
            WaitForText("Số người được thưởng phải lớn hơn 0");
            Player.Click("NoticePopup(Clone)/btnCancel");
            Player.Type(form + "ipfNumberPlayerReward", "1");
            Player.Click(form + "btnCreate");
            WaitFor(() => IsLoaded("MathBattleGame"), 10, "the ticket room");
            var room = Server.State.Rooms.Single();
            // The ticket picked by its shown name is kept on the server by its item id, and one
            // reward entry holds the amount 2.
            Assert.Equal(("ticket_bronze", 1), (room.RequiredItem, room.NumOfReward));
            Assert.Equal(2, (int)room.RewardItems.Single()["Amount"]);
        }

        [Fact]
        public void WithoutTicketsNoTicketRoom()
        {
            // Nam's bronze tickets are removed on the server before OpenRooms enters the world, so
            // the client comes in without any.
            Server.User("nam").Items.Remove("ticket_bronze");
            OpenRooms();
            Player.Click("RoomUI/list/btnCreateRoom");
            // Waits for the ticket form's toggle to be active, then half a second, before clicking
            // it.
            WaitFor(() => Active("RoomUI/create/createTicket/tgRequireItem"), 5, "the ticket form");
            Player.Wait(0.5f);
            Player.Click("RoomUI/create/createTicket/tgRequireItem");
            WaitForText("Bạn không đủ vé để tạo phòng");
            // The toggle is turned back off after the notice, so no ticket room can be asked for.
            Assert.Contains("[toggle off] RoomUI/create/createTicket/tgRequireItem", Screen);
        }

        [Fact]
        public void InvitesOnlyAFreeFriendAndShowsTheAnswer()
        {
            // Two friends, of whom only Binh has a client online, so the friend list reads 1/2
            // online.
            Befriend("nam", "binh");
            Befriend("nam", "chi");
            using var binh = new SecondPlayer();
            binh.EnterWorld("binh");
            CreateRoom();
            Player.Click("mathBattleInvite/btnShowInvite");
            WaitForText("txtStatus \"Trực tuyến 1/2\"");
            Player.Wait(0.1f);
            // The second item (#1) is the offline friend, whose invite button is disabled and
            // whose status is shown in grey.
            Assert.Contains("[button-disabled] MathBattleGame/mathBattleInvite/objInvite/listFriendContent/itemSailingInvite(Clone)#1/btnInvite", Screen);
            Assert.Contains("itemSailingInvite(Clone)#1/txtStatusOnline \"<color=grey>Không trực tuyến</color>\"", Screen);
            // Searching "ch" leaves Binh out of the shown items; clearing the search brings him
            // back before he is invited.
            Player.Type("mathBattleInvite/objInvite/search", "ch");
            Assert.DoesNotContain("txtName \"Binh\"", Screen);
            Player.Type("mathBattleInvite/objInvite/search", "");
            Player.Click("itemSailingInvite(Clone)/btnInvite");
            binh.WaitForText("mời bạn vào phòng Phòng của Nam");
            // Binh turns the invitation down on his client, and Nam is told so with Binh's name in
            // yellow.
            binh.Run("click NoticePopup(Clone)/btnCancel");
            WaitForText("<color=yellow>Binh</color> từ chối vào phòng");
        }

        [Fact]
        public void AcceptingAnInvitationJoinsTheRoom()
        {
            Befriend("nam", "binh");
            using var binh = new SecondPlayer();
            binh.EnterWorld("binh");
            CreateRoom();
            Player.Click("mathBattleInvite/btnShowInvite");
            WaitForText("txtName \"Binh\"");
            Player.Wait(0.1f);
            Player.Click("itemSailingInvite(Clone)/btnInvite");
            binh.WaitForText("txtConfirm \"Đồng ý\"");
            // Binh accepts, loads the room's scene, shows up on Nam's room screen, and the invite
            // list marks him as already in the room.
            binh.Run("click NoticePopup(Clone)/btnConfirm");
            binh.WaitForText("scenes: MathBattleGame (active)");
            WaitForText("MathBattlePlayer(Clone)/txtName \"Binh\"");
            WaitForText("txtStatusOnline \"<color=yellow>Đã ở trong phòng</color>\"");
            Assert.True(InRoom(Server.State.Rooms.Single(), "binh"));
        }

        [Fact]
        public void ReadyTogglesMyReadyFlag()
        {
            var room = MakeRoom("binh", "Phòng của Bình");
            OpenRooms();
            Player.Click("RoomItem(Clone)/joinButton");
            WaitFor(() => IsLoaded("MathBattleGame") && Shows("mathBattleStatus/btnReady"), 10, "the room");
            Player.Click("mathBattleStatus/btnReady");
            // The ready flag is set on the server some time after the click, so both changes are
            // waited for rather than checked at once.
            WaitFor(() => room.Member(Server.User("nam")).IsReady, 5, "ready on the server");
            Player.Click("mathBattleStatus/btnReady");
            WaitFor(() => !room.Member(Server.User("nam")).IsReady, 5, "not ready on the server");
        }

        [Fact]
        public void TheOwnerStartsOnceTwoAreReady()
        {
            using var binh = new SecondPlayer();
            binh.EnterWorld("binh");
            CreateRoom();
            JoinFromList(binh);
            WaitForText("MathBattlePlayer(Clone)/txtName \"Binh\"");
            // The start button stays disabled while Binh is in the room but not ready.
            Assert.Contains("[button-disabled] MathBattleGame/mathBattleStatus/btnStart", Screen);
            binh.Run("click mathBattleStatus/btnReady");
            WaitForText("[button] MathBattleGame/mathBattleStatus/btnStart");
            Player.Click("mathBattleStatus/btnStart");
            WaitForText("MathBattleBalloon(Clone)/txtContent", 15);
            binh.WaitForText("MathBattleBalloon(Clone)/txtContent");
            // Two connections in the match show that both clients opened their game connection.
            Assert.Equal(2, Server.State.Rooms.Single().Match.Conns.Count);
        }

        [Fact]
        public void StartFailsWhenAPlayerNeverConnects()
        {
            // One second is all the server waits for game connections, and Chi, who is only a
            // server session with no client, never connects.
            Server.State.Seed.Match.ConnectSeconds = 1;
            CreateRoom();
            JoinReady("chi");
            WaitForText("[button] MathBattleGame/mathBattleStatus/btnStart");
            Player.Click("mathBattleStatus/btnStart");
            WaitForText("Vui phòng bắt đầu lại do thành viên gặp lỗi kết nối: Chi", 10);
            // After the failure the start button is enabled again, so the owner can start once
            // more.
            Assert.Contains("[button] MathBattleGame/mathBattleStatus/btnStart", Screen);
        }

        [Fact]
        public void LeavingGoesBackToTheWorldAndPassesOwnership()
        {
            CreateRoom();
            // Chi joins and readies, so Nam is not alone when he leaves and the room has someone
            // to pass ownership to.
            var room = JoinReady("chi");
            WaitForText("txtName \"Chi\"");
            Player.Click("MathBattleGame/btnBack");
            WaitForText("Bạn chắc chắn muốn thoát phòng chứ?");
            Player.Click("NoticePopup(Clone)/btnConfirm");
            WaitFor(() => IsLoaded("MainGame") && IsLoaded("UIGlobal"), 10, "the world");
            Assert.False(InRoom(room, "nam"));
            // Nam owned the room, and after he leaves Chi is its owner.
            Assert.Equal(Server.User("chi"), room.Owner);
        }

        [Fact]
        public void TheHostCanOnlyWatch()
        {
            // The viewer toggle on the create form makes Nam a watcher of his own room.
            CreateRoom("objMathBattle", "tgViewer");
            Assert.Contains("viewerHolder/viewer/txtName \"Nam\"", Screen);
            Assert.DoesNotContain("MathBattlePlayer(Clone)", Screen);
            var room = Server.State.Rooms.Single();
            Assert.True(room.Member(Server.User("nam")).IsViewer);
            // The watch-only choice is carried in the room's config JSON as IsOnlyViewer.
            Assert.Contains("\"IsOnlyViewer\":true", room.ConfigJson);
        }

        [Fact]
        public void ANotReadyPlayerIsSentBackWhenTheMatchStarts()
        {
            var room = MakeRoom("binh", "Phòng của Bình");
            // Chi is ready but Nam, who joins next from the list, never readies.
            JoinReady("chi", room);
            OpenRooms();
            Player.Click("RoomItem(Clone)/joinButton");
            WaitFor(() => IsLoaded("MathBattleGame") && Shows("txtName \"Chi\""), 10, "the room");
            // Binh starts with only Chi in the ready list, and Nam is sent back to the world with
            // a notice that he was not ready.
            Ask("binh", UserGameAction.START_GAME, new { ListUserIdReady = new[] { Server.User("chi").Id } });
            WaitForText("Bạn được mời ra khỏi phòng do chưa sẵn sàng.");
            Player.Click("NoticePopup(Clone)/btnCancel");
            WaitFor(() => IsLoaded("MainGame"), 10, "the world");
            Assert.False(InRoom(room, "nam"));
        }

        [Fact]
        public void LosingTheGameConnectionSendsMeBack()
        {
            // Long enough a wait for chi (who never connects) that the match is still starting when my connection drops.
            Server.State.Seed.Match.ConnectSeconds = 60;
            CreateRoom();
            var room = JoinReady("chi");
            WaitForText("[button] MathBattleGame/mathBattleStatus/btnStart");
            Player.Click("mathBattleStatus/btnStart");
            var nam = Server.User("nam");
            // Waits until the server holds Nam's game connection, so the shutdown below cuts a
            // connection that is in use.
            WaitFor(() => room.Match?.Conns.ContainsKey(nam) == true, 10, "my game connection");
            // The network drops the game connection.
            MathBattleSocketClient.ClientSocket.Shutdown(SocketShutdown.Both);
            // Losing the connection brings a notice, and closing it returns Nam to the world and
            // out of the room.
            WaitForText("Bạn đã mất kết nối tới trò chơi");
            Player.Click("NoticePopup(Clone)/btnCancel");
            WaitFor(() => IsLoaded("MainGame"), 10, "the world");
            Assert.False(InRoom(room, "nam"));
        }

        [Fact]
        public void LoggingInAgainRejoinsTheRunningMatch()
        {
            // Binh's first client is disposed at the end of this block while the match keeps
            // running.
            using (var binh = new SecondPlayer())
            {
                binh.EnterWorld("binh");
                CreateRoom();
                JoinFromList(binh);
                binh.Run("click mathBattleStatus/btnReady");
                WaitForText("[button] MathBattleGame/mathBattleStatus/btnStart");
                Player.Click("mathBattleStatus/btnStart");
                WaitForText("MathBattleBalloon(Clone)/txtContent", 15);
                binh.WaitForText("MathBattleBalloon(Clone)/txtContent");
            }
            using var again = new SecondPlayer();
            // Binh logs in again on a new client, is told he is in a match, confirms, and is back
            // in the race with Nam.
            again.EnterWorld("binh");
            again.WaitForText("Bạn đang trong một trận đấu");
            again.Run("click NoticePopup(Clone)/btnConfirm");
            again.WaitForText("MathBattleBalloon(Clone)/txtContent");
            Assert.Contains("txtName \"Nam\"", again.Screen());
        }
    }

    // What the room and match tests share: rooms on the server, other players, and the way into a room.
    public abstract class RoomTest : GameTest
    {
        /// <summary>
        /// RoomOptionParam.Instance is a static instance shared by every test in the process, so
        /// its room options are reset before each test.
        /// </summary>
        protected RoomTest()
        {
            RoomOptionParam.Instance.ResetRoomOptions();
        }

        /// <summary>
        /// Player.Find throws ArgumentException for a path that does not exist, which is read as
        /// not active, so the check can be polled before the object is made.
        /// </summary>
        protected bool Active(string path)
        {
            try
            {
                return Player.Find(path).activeInHierarchy;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Member gives null for a user who is not in the room, so a non-null member means the user
        /// is in it.
        /// </summary>
        protected bool InRoom(ServerRoom room, string user)
        {
            lock (Server.State.Sync)
            {
                return room.Member(Server.User(user)) != null;
            }
        }

        // A room as the server keeps it, made by an owner who plays elsewhere.
        protected ServerRoom MakeRoom(string owner, string name, string game = "MathBattleGame", string password = "", int size = 6)
        {
            lock (Server.State.Sync)
            {
                // The room's size becomes its team count with one player per team; for example
                // size 2 gives {"Team":2,"PlayersPerTeam":1}, which the list shows as 1/2.
                var body = JObject.FromObject(new { regionId = game, roomName = name, password, configJson = "{\"Team\":" + size + ",\"PlayersPerTeam\":1}" });
                Server.Lobby.Create(Server.User(owner), body);
                // The new room is read back as the last in the list, which holds because no other
                // room can be made while the lock is held.
                return Server.State.Rooms.Last();
            }
        }

        // Another player, online on a client that is not watched here (what it is sent goes nowhere), asks the
        // room server as that client would.
        protected void Ask(string user, UserGameAction action, object data)
        {
            lock (Server.State.Sync)
            {
                // An existing session of the user is reused, so a join and a later ready from the
                // same player come from one session.
                var session = Server.State.Sessions.FirstOrDefault(x => x.User == Server.User(user));
                if (session == null)
                {
                    // A new session gets a TCP socket that is never connected, and it is added to
                    // the server's sessions so later calls find it.
                    session = new Session { User = Server.User(user), Socket = new Socket(SocketType.Stream, ProtocolType.Tcp) };
                    Server.State.Sessions.Add(session);
                }
                Server.Lobby.Handle(session, action, JObject.FromObject(data));
            }
        }

        // That player joins the room (mine unless given) and marks ready.
        protected ServerRoom JoinReady(string user, ServerRoom room = null)
        {
            // With no room given, the server must hold exactly one room, or Single throws.
            room ??= Server.State.Rooms.Single();
            // The join has to come before the ready, which names the same room.
            Ask(user, UserGameAction.REQUEST_JOIN_ROOM, new { RoomId = room.Id });
            Ask(user, UserGameAction.READY_PLAY_GAME, new { RoomId = room.Id });
            return room;
        }

        protected void Befriend(string a, string b)
        {
            lock (Server.State.Sync)
            {
                // Friendship is stored under the pair key of the two ids, with the current time as
                // its value.
                Server.State.Friends[server::GameServer.State.PairKey(Server.User(a).Id, Server.User(b).Id)] = DateTime.UtcNow;
            }
        }

        // Into the NPC's trigger, "Có", and the list shows.
        protected void OpenRooms(string user = "nam", string npc = "objMathBattle")
        {
            // The world is entered only when MainGame is not loaded, so this can also be used by a
            // player who is already in the world.
            if (!IsLoaded("MainGame"))
            {
                EnterWorld(user);
            }
            WaitFor(() =>
            {
                try
                {
                    // Player.Enter throws InvalidOperationException while the avatar cannot reach
                    // the NPC yet, so it is retried for up to 10 seconds.
                    Player.Enter("NPCSpawn/" + npc);
                    return true;
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }, 10, "my avatar");
            // The dialog's yes button and then the list's refresh button are waited for, since
            // each shows only after the step before it.
            WaitFor(() => Active("RoomUI/dialog/btnYes"), 10, "the NPC's dialog");
            Player.Click("RoomUI/dialog/btnYes");
            WaitFor(() => Active("RoomUI/list/btnRefresh"), 10, "the room list");
            // What just showed gets its Start (and its listeners) in the next frame, before a player could click it.
            Player.Wait(0.1f);
        }

        /// <summary>
        /// The same way to the list for a second player's client, driven by text commands.
        /// </summary>
        protected static void OpenRooms(SecondPlayer other, string npc = "objMathBattle")
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            // Entering is retried every 0.2 seconds while the command's output contains "error",
            // for at most 10 seconds; the WaitForText after it is what fails if the NPC was never
            // reached.
            while (other.Run("enter NPCSpawn/" + npc).Contains("error") && DateTime.UtcNow < end)
            {
                other.Run("wait 0.2");
            }
            other.WaitForText("RoomUI/dialog/btnYes");
            other.Run("click RoomUI/dialog/btnYes");
            other.WaitForText("RoomUI/list/btnRefresh");
            // A short wait lets what just showed start before it is clicked, as in the other
            // OpenRooms.
            other.Run("wait 0.1");
        }

        protected static void JoinFromList(SecondPlayer other, string npc = "objMathBattle")
        {
            OpenRooms(other, npc);
            // Clicks the first room item, so a test using this should have one room listed.
            other.WaitForText("RoomItem(Clone)/joinButton");
            other.Run("wait 0.1");
            other.Run("click RoomItem(Clone)/joinButton");
            // Being in the room is seen from the ready button, which a member who is not the owner
            // gets.
            other.WaitForText("mathBattleStatus/btnReady");
            other.Run("wait 0.1");
        }

        // Nam makes a room of the NPC's game from the form (with the toggles clicked) and sits in it as its owner.
        protected void CreateRoom(string npc = "objMathBattle", params string[] toggles)
        {
            OpenRooms("nam", npc);
            Player.Click("RoomUI/list/btnCreateRoom");
            // Plain rooms are made from the createTicket form too, and each toggle is clicked by
            // its name under that form, as with "tgViewer".
            Player.Type("RoomUI/create/createTicket/ipfName", "Phòng của Nam");
            foreach (string toggle in toggles)
            {
                Player.Click("RoomUI/create/createTicket/" + toggle);
            }
            Player.Click("RoomUI/create/createTicket/btnCreate");
            // The start button on the room screen shows that Nam is the owner of the new room.
            WaitFor(() => IsLoaded("MathBattleGame") && Shows("mathBattleStatus/btnStart"), 10, "my room");
        }
    }
}
