/*
 * Drives the game client through chat cases against the game server's state, reached through the
 * server alias. Each test seeds friendships and stored private messages straight into that state
 * under its Sync lock, enters the world, opens the chat with the HUD button and checks the screen
 * text, whose lines the assertions read as object paths followed by quoted text. Tests that need
 * another client use SecondPlayer, driven by command strings, to see what reaches the other
 * player. The constructor clears the static chat histories, so each test starts with none.
 */
extern alias server;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Brirovel.Room;
using Chat;
using DraneTia.APIDataType;
using Newtonsoft.Json;
using Xunit;
using ServerState = server::GameServer.State;
using ServerMember = server::GameServer.Member;

namespace Game.Tests
{
    public class ChatTests : GameTest
    {
        public ChatTests()
        {
            // The channels' histories are static, as they are in one run of the game.
            ChatData.GlobalChats.Clear();
            ChatData.RoomChats.Clear();
            ChatData.TeamChats.Clear();
        }

        private void Befriend(string a, string b)
        {
            lock (Server.State.Sync)
            {
                // A friendship is a time stored under the pair key of the two users' ids.
                Server.State.Friends[ServerState.PairKey(Server.User(a).Id, Server.User(b).Id)] = DateTime.UtcNow;
            }
        }

        // A private message already kept by the server, sent the given minutes ago.
        private void Said(string from, string to, string text, int minutesAgo)
        {
            lock (Server.State.Sync)
            {
                string a = Server.User(from).Id, b = Server.User(to).Id;
                // The index is one more than the messages already stored under the same pair key,
                // so with two earlier messages there the new one gets 3.
                int index = Server.State.Chats.Count(c => ServerState.PairKey(c.From, c.To) == ServerState.PairKey(a, b)) + 1;
                // Time goes back by minutesAgo, so a larger number is an older message; Read is
                // left unset, so the message starts unread.
                Server.State.Chats.Add(new ServerState.ChatMessage { From = a, To = b, Text = text, Time = DateTime.UtcNow.AddMinutes(-minutesAgo), Index = index });
            }
        }

        private int Unread(string to)
        {
            lock (Server.State.Sync)
            {
                // Counts messages to the user that the server has not marked read; tests poll it
                // to see the client mark a conversation read.
                return Server.State.Chats.Count(c => c.To == Server.User(to).Id && !c.Read);
            }
        }

        private void OpenChat()
        {
            Player.Click("UIGlobal/btnChat");
            WaitFor(() => IsLoaded("Chat") && Shows("UIChat/btnGlobal"), 10, "the chat");
            Player.Wait(0.3f);
        }

        private void OpenConversation(string cell = "CellUser0")
        {
            Player.Click("UIChat/btnPrivate");
            // The default cell is the first row of the friend list; waiting for its button's text
            // makes sure the list is filled before the click.
            WaitForText(cell + "/privateChatBtn");
            Player.Click(cell + "/privateChatBtn");
        }

        private void Send(string text)
        {
            Player.Type("ChatHandle/inputChat", text);
            Player.Key("Return");
        }

        /// <summary>
        /// Counts regex matches in the screen text; the message tests count one txtName line per
        /// message row.
        /// </summary>
        private static int Count(string screen, string pattern) => Regex.Matches(screen, pattern).Count;

        // The conversations with their unread counts; a refresh shows what came since.
        [Fact]
        public void ConversationListShowsUnreadCountsAndRefreshes()
        {
            Befriend("nam", "binh");
            Befriend("nam", "chi");
            Said("binh", "nam", "Chao Nam", 10);
            Said("binh", "nam", "Co o do khong?", 9);
            EnterWorld();
            OpenChat();
            // Binh's two unread messages sit in one conversation: the private tab's badge reads 1
            // while Binh's cell, checked below, reads 2.
            WaitForText("notifyPrivate/txtNumberNotify \"1\"");
            Player.Click("UIChat/btnPrivate");
            // Waiting for the second cell means the whole two-friend list is drawn before the
            // first is checked.
            WaitForText("CellUser1/avatar/txtName \"Chi\"");
            Assert.Contains("CellUser0/avatar/txtName \"Binh\"", Screen);
            Assert.Contains("CellUser0/notify/txtNumberNotify \"2\"", Screen);
            Assert.Contains("CellUser1/notify/txtNumberNotify \"0\"", Screen);
            Assert.Contains("chatUsers/number \"<color=white>Bạn bè: </color>2\"", Screen);

            // Chi's message from just now is newer than Binh's last one from 9 minutes ago, so
            // after the refresh Chi takes the first cell and Binh, still at 2 unread, the second.
            Said("chi", "nam", "Mai di hoc nhe", 0);
            Player.Click("chatUsers/btnRefresh");
            WaitForText("CellUser0/avatar/txtName \"Chi\"");
            Assert.Contains("CellUser0/notify/txtNumberNotify \"1\"", Screen);
            Assert.Contains("CellUser1/notify/txtNumberNotify \"2\"", Screen);
        }

        // A conversation shows both sides, oldest first; opening it marks it read.
        [Fact]
        public void ConversationShowsBothSidesNewestLastAndIsMarkedRead()
        {
            Befriend("nam", "binh");
            // Sent 3, 2 and 1 minutes ago, they draw as Chat0 to Chat2 in that order.
            Said("binh", "nam", "Chao Nam", 3);
            Said("nam", "binh", "Chao Binh", 2);
            Said("binh", "nam", "Di choi khong?", 1);
            EnterWorld();
            OpenChat();
            WaitForText("notifyPrivate/txtNumberNotify \"1\"");
            OpenConversation();
            // Waiting for the newest row means all three are drawn; the friend's name shows in
            // capitals on their rows, mine as Me.
            WaitForText("Chat2/txtContent \"Di choi khong?\"");
            string screen = Screen;
            Assert.Contains("Chat0/txtContent \"Chao Nam\"", screen);
            Assert.Contains("Chat0/txtDisplayName \"BINH\"", screen);
            Assert.Contains("Chat1/txtContent \"Chao Binh\"", screen);
            Assert.Contains("Chat1/txtDisplayName \"Me\"", screen);
            Assert.Contains("UIChat/txtFriendName \"Binh\"", screen);
            // Opening the conversation has the server mark Binh's messages read, and both the tab
            // badge and the cell fall to 0.
            WaitFor(() => Unread("nam") == 0, 5, "the conversation marked read");
            WaitForText("notifyPrivate/txtNumberNotify \"0\"");
            Assert.Contains("CellUser0/notify/txtNumberNotify \"0\"", Screen);
        }

        // The conversation pane pages back 20 messages at a time; a short page is the last.
        // The chat is opened as the older friend list's chat button leaves it (FriendUnit.OpenChatUI).
        [Fact]
        public void OlderMessagesComeInPagesOfTwenty()
        {
            Befriend("nam", "binh");
            for (int i = 1; i <= 25; i++)
            {
                // Every fifth message (5, 10, 15, 20, 25) goes from Nam to Binh, the rest from
                // Binh to Nam; message i is 60 - i minutes old, so tin 1 is the oldest at 59
                // minutes and tin 25 the newest at 35.
                Said(i % 5 == 0 ? "nam" : "binh", i % 5 == 0 ? "binh" : "nam", "tin " + i, 60 - i);
            }
            EnterWorld();
            // Set before the chat opens, these make it land straight in Binh's conversation in the
            // ChatHandle pane, with no cell clicked.
            ChatData.Instance.IsFromAddFriendUI = true;
            ChatData.Instance.ChatObjectData = new ObjectChatResult(Server.User("binh").Id, "Binh", 0);
            ChatData.Instance.IsCalledChatPrivate = true;
            OpenChat();
            WaitForText("Message \"tin 25\"");
            string screen = Screen;
            // The first page holds the 20 newest, tin 6 to tin 25; the pattern keeps each match to
            // one screen line, so each row counts once.
            Assert.Equal(20, Count(screen, @"ChatHandle/content/[^\n]*/txtName"));
            Assert.Contains("Message \"tin 6\"", screen);
            Assert.DoesNotContain("Message \"tin 5\"", screen);
            // In this pane my own messages show my name in capitals rather than Me.
            Assert.Contains("txtName \"NAM\"", screen);
            WaitFor(() => Unread("nam") == 0, 5, "the conversation marked read");

            // The load brings the 5 left, tin 1 to tin 5; a page of 5 is short of 20, so the load
            // button goes away, and tin 1 then sits above tin 25.
            Player.Click("ChatHandle/btnLoadOldMessage");
            WaitForText("Message \"tin 1\"");
            screen = Screen;
            Assert.Equal(25, Count(screen, @"ChatHandle/content/[^\n]*/txtName"));
            Assert.True(screen.IndexOf("Message \"tin 1\"", StringComparison.Ordinal) < screen.IndexOf("Message \"tin 25\"", StringComparison.Ordinal));
            Assert.DoesNotContain("btnLoadOldMessage", screen);
            Assert.Contains("TimeChat(Clone)/showTime", screen);
        }

        // Global and private messages reach the other player; an empty one is not sent, and the global
        // channel waits 30 seconds between two of mine.
        [Fact]
        public void MessagesReachTheOtherPlayerAndTheGlobalCooldownHolds()
        {
            Befriend("nam", "binh");
            EnterWorld();
            using var other = new SecondPlayer();
            other.EnterWorld("binh");
            other.Run("click btnChat");
            other.WaitForText("UIChat/btnGlobal");
            OpenChat();

            // Whitespace alone counts as empty, so nothing is sent and no Chat0 row appears.
            Send("   ");
            Assert.DoesNotContain("Chat0/txtContent", Screen);
            Send("Xin chao ca lop");
            WaitForText("Chat0/txtDisplayName \"Me\"");
            other.WaitForText("Chat0/txtContent \"Xin chao ca lop\"");
            // My own row reads Me while the other client shows the same message under NAM.
            Assert.Contains("Chat0/txtDisplayName \"NAM\"", other.Screen());

            // This second global message comes within 30 seconds of the first, so a wait warning
            // shows, the text stays in the input and no Chat1 row is added.
            Send("Lan nua");
            WaitForText("Bạn cần chờ");
            Assert.Contains("ChatHandle/inputChat = \"Lan nua\"", Screen);
            Assert.DoesNotContain("Chat1/txtContent", Screen);

            OpenConversation();
            WaitForText("UIChat/txtFriendName \"Binh\"");
            Send("Chi noi voi ban");
            WaitForText("Chat0/txtContent \"Chi noi voi ban\"");
            // The private message is kept on the server as one unread message to Binh and raises
            // Binh's private badge to 1, while the refused global message never reached Binh.
            WaitFor(() => Unread("binh") == 1, 5, "the private message kept");
            other.WaitForText("notifyPrivate/txtNumberNotify \"1\"");
            Assert.DoesNotContain("Lan nua", other.Screen());
        }

        // Messages that come while I look elsewhere are counted on the tabs' badges; mine are not.
        [Fact]
        public void BadgesCountOtherPlayersMessagesWhileElsewhere()
        {
            Befriend("nam", "binh");
            EnterWorld();
            using var other = new SecondPlayer();
            other.EnterWorld("binh");
            OpenChat();
            Player.Type("ChatHandle/inputChat", "Cua Nam");
            Player.Click("ChatHandle/btnSend");
            // My global message goes out with the send button; then the private tab is opened so
            // the global tab is out of view.
            Player.Click("UIChat/btnPrivate");

            other.Run("click btnChat");
            other.WaitForText("UIChat/btnGlobal");
            other.Run("type ChatHandle/inputChat Cua Binh");
            other.Run("key Return");
            // Binh's global message raises my global badge to 1; my own earlier one did not count.
            WaitForText("notifyGlobal/txtNumberNotify \"1\"");
            other.Run("click UIChat/btnPrivate");
            other.WaitForText("CellUser0/privateChatBtn");
            // Nam is Binh's only friend, so Binh's first cell is Nam and this private message
            // comes to me.
            other.Run("click CellUser0/privateChatBtn");
            other.Run("type ChatHandle/inputChat Rieng cho Nam");
            other.Run("key Return");
            WaitForText("notifyPrivate/txtNumberNotify \"1\"");
            Assert.Contains("notifyGlobal/txtNumberNotify \"1\"", Screen);

            // Back on the global tab both messages show, mine first, and its badge clears.
            Player.Click("UIChat/btnGlobal");
            WaitForText("Chat1/txtContent \"Cua Binh\"");
            Assert.Contains("Chat0/txtContent \"Cua Nam\"", Screen);
            Assert.Contains("notifyGlobal/txtNumberNotify \"0\"", Screen);
        }

        // In a math-battle room the chat opens on the room's channel, which reaches the room's members only.
        // The room is made by the call the room form sends (RoomCreateNormal.OnClickCreate); the second member is
        // put in on the server.
        [Fact]
        public void RoomChatOpensOnTheRoomChannelAndReachesItsMembers()
        {
            EnterWorld();
            using var other = new SecondPlayer();
            other.EnterWorld("binh");
            other.Run("click btnChat");
            other.WaitForText("UIChat/btnGlobal");
            // The client's game type is set before the create call; the config asks for 2 teams of
            // 1 player, matching RoomSize 2.
            RoomData.Instance.GameType = GameType.MathBattleGame;
            API.SendCreateRoom(new RoomGame
            {
                regionId = "MathBattleGame",
                roomName = "Phong cua Nam",
                password = "",
                gameType = (int)GameType.MathBattleGame,
                RoomSize = 2,
                configJson = JsonConvert.SerializeObject(new ConfigJsonMathBattleGame { Team = 2, PlayersPerTeam = 1 })
            });
            WaitFor(() => IsLoaded("MathBattleGame") && Shows("btnShowChat"), 15, "the room");
            lock (Server.State.Sync)
            {
                // Binh joins the room only on the server, at position 1 after Nam, so the room
                // channel has two members without Binh's client entering the room.
                Server.State.RoomOf(Server.User("nam")).Members.Add(new ServerMember { User = Server.User("binh"), PositionIndex = 1 });
            }
            // The client's chat room id must be the id the server gave the new room.
            Assert.Equal(Server.State.RoomOf(Server.User("nam")).Id, ChatData.Instance.RoomId);

            Player.Click("MathBattleGame/btnShowChat");
            WaitFor(() => IsLoaded("Chat") && Shows("UIChat/btnRoom"), 10, "the chat");
            // In the room the chat opens on the room tab and shows no team tab.
            Assert.DoesNotContain("UIChat/btnTeam", Screen);
            Send("Bat dau thoi");
            WaitForText("Chat0/txtContent \"Bat dau thoi\"");
            // My own message leaves my room badge at 0 but raises Binh's to 1, though the text
            // itself never shows on Binh's screen.
            Assert.Contains("notifyRoom/txtNumberNotify \"0\"", Screen);
            other.WaitForText("notifyRoom/txtNumberNotify \"1\"");
            Assert.DoesNotContain("Bat dau thoi", other.Screen());
        }

        // The sailing lobby holds the chat on the room's channel (the team tab opens on boarding a boat).
        [Fact]
        public void SailingLobbyHasTheChatOnTheRoomChannel()
        {
            EnterWorld();
            RoomData.Instance.GameType = GameType.SailingGame;
            // Four seats as 2 teams of 2; unlike the math room, the lobby shows the chat with its
            // room tab without a button press.
            API.SendCreateRoom(new RoomGame
            {
                regionId = "SailingGame",
                roomName = "Thuyen cua Nam",
                password = "",
                gameType = (int)GameType.SailingGame,
                RoomSize = 4,
                configJson = JsonConvert.SerializeObject(new ConfigJsonSailingGame { Team = 2, PlayersPerTeam = 2 })
            });
            WaitFor(() => IsLoaded("SailingGame") && Shows("UIChat/btnRoom"), 15, "the sailing lobby's chat");
            Assert.DoesNotContain("UIChat/btnTeam", Screen);
            Send("Ai len thuyen?");
            WaitForText("Chat0/txtContent \"Ai len thuyen?\"");
            // The message went out on the channel of the room the server made for Nam.
            Assert.Equal(Server.State.RoomOf(Server.User("nam")).Id, ChatData.Instance.RoomId);
        }
    }
}
