/*
 * Drives the client's sailing scene against the in-process server to check sailing rooms, boats
 * and seats, boat readiness, captaincy, invitations, race questions, the scoreboard and the
 * results. Rooms come from the sailing NPC's form (CreateSailingRoom) or straight from the server
 * (MakeSailingRoom), and other crews board through Ask with REQUEST_JOIN_TEAM. StartRace sets the
 * server's match seed before it makes a room, fills both boats, readies them and starts the race,
 * and Answer then reads the shown question and finds its answer in the seed. Crew and Ready read
 * members and boat readiness from the server under its lock, while the constants build the scene
 * paths that the Screen checks look for.
 */
extern alias server;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;
using ServerRoom = server::GameServer.Room;
using UserGameAction = server::Brirovel.Room.UserGameAction;

namespace Game.Tests
{
    // The sailing race: rooms from the sailing NPC, boats and seats, readiness, the captaincy, invitations,
    // the race's questions, its scoreboard and results. The other crews are players asking the room server (Ask).
    public class SailingTests : RoomTest
    {
        private const string Game = "SailingGame/";
        /// <summary>
        /// Paths of the first two boat clones; the second clone carries the #1 suffix on the
        /// screen.
        /// </summary>
        private const string Boat0 = "SailingGame/sailingCreateBoat/SailingBoat(Clone)/";
        private const string Boat1 = "SailingGame/sailingCreateBoat/SailingBoat(Clone)#1/";
        private const string Question = "SailingGame/sailingQuestion/objQuestion/";
        /// <summary>
        /// Goes between a seat's path and the quoted name, so Boat0 + "positions0" + Seat +
        /// "\"Nam\"" matches Nam in the first seat of the first boat.
        /// </summary>
        private const string Seat = "/SailingPlayer(Clone)/objInfo/txtName ";
        /// <summary>
        /// Question types kept in the seed by StartRace; the tests call them personal and team
        /// questions.
        /// </summary>
        private const int PersonalQuestion = 6;
        private const int TeamQuestion = 7;

        [Fact]
        public void TheSailingNpcListsSailingRoomsAndJoiningSeatsEveryone()
        {
            // Three boats of four seats give twelve places, and with Binh as owner and Dung aboard
            // the list reads 2/12.
            var room = MakeSailingRoom("binh", 3, 4);
            MakeRoom("chi", "Phòng toán");
            Board("dung", 1, room);
            OpenRooms("nam", "objSailingGame");
            Assert.Contains("roomName \"Thuyền của Binh\"", Screen);
            Assert.Contains("playerNumber \"2/12\"", Screen);
            Assert.DoesNotContain("Phòng toán", Screen);
            Player.Click("RoomItem(Clone)/joinButton");
            // Nam joins onto a land chair (chair1, as Binh has chair0), while Dung sits in the
            // first seat of the second boat and the third boat (#2) can still be joined.
            WaitFor(() => IsLoaded("SailingGame") && Shows("land/chair1/sittingPos" + Seat + "\"Nam\""), 10, "the sailing room");
            Assert.Contains("land/chair0/sittingPos" + Seat + "\"Binh\"", Screen);
            Assert.Contains(Boat1 + "positions0" + Seat + "\"Dung\"", Screen);
            Assert.Contains("[button] SailingGame/sailingCreateBoat/SailingBoat(Clone)#2/btnJoinBoat", Screen);
            Assert.True(InRoom(room, "nam"));
        }

        [Fact]
        public void BoardingMakesMeCaptainAndLeavingSeatsMeOnLand()
        {
            var room = CreateSailingRoom();
            // The form's count of 2 gives two boats of three seats.
            Assert.Equal((server::Brirovel.Room.GameType.SailingGame, 2, 3), (room.Type, room.Teams, room.PlayersPerTeam));
            Player.Click(Boat0 + "btnJoinBoat");
            WaitForText(Boat0 + "positions0" + Seat + "\"Nam\"");
            Assert.Contains("[button] " + Boat0 + "btnExitBoat", Screen);
            Assert.DoesNotContain(Boat1 + "btnJoinBoat", Screen);
            // The first to board a boat takes seat 0 and is its captain, and the other boats' join
            // buttons are hidden while he is aboard.
            Assert.Equal(("0", true), Crew(room, "nam"));
            Player.Click(Boat0 + "btnExitBoat");
            WaitForText("land/chair0/sittingPos" + Seat + "\"Nam\"");
            Assert.Contains("[button] " + Boat1 + "btnJoinBoat", Screen);
            // Off the boat, Nam's team is "-1" and he is no longer captain.
            Assert.Equal(("-1", false), Crew(room, "nam"));
        }

        [Fact]
        public void ABoatFilledMeanwhileTurnsMeAway()
        {
            var room = CreateSailingRoom();
            foreach (string user in new[] { "binh", "chi", "dung" })
            {
                Board(user, 0, room);
            }
            // The seats are taken before my screen shows it.
            Player.Click(Boat0 + "btnJoinBoat");
            WaitForText("Thuyền đã đủ người");
            Player.Click("NoticePopup(Clone)/btnCancel");
            // After the notice the screen catches up with the full boat: no join button for boat
            // 0, and the other boat still open.
            WaitForText(Boat0 + "positions2" + Seat + "\"Dung\"");
            Assert.DoesNotContain(Boat0 + "btnJoinBoat", Screen);
            Assert.Contains("[button] " + Boat1 + "btnJoinBoat", Screen);
            Assert.Equal("-1", Crew(room, "nam").Item1);
        }

        [Fact]
        public void AFullBoatIsReadiedByItsCaptainAndStartWaitsForEveryBoat()
        {
            var room = CreateSailingRoom();
            Player.Click(Boat0 + "btnJoinBoat");
            WaitForText(Boat0 + "positions0" + Seat + "\"Nam\"");
            // The ready button is missing until the boat's three seats are all taken.
            Assert.DoesNotContain(Boat0 + "btnReady", Screen);
            Board("binh", 0, room);
            Board("chi", 0, room);
            WaitForText("[button] " + Boat0 + "btnReady");
            Assert.True(Active(Boat0 + "imgNotReady") && !Active(Boat0 + "imgReady"));
            Player.Click(Boat0 + "btnReady");
            // Once the boat is ready, the exit button is hidden.
            WaitFor(() => !Shows(Boat0 + "btnExitBoat"), 5, "my boat ready");
            Assert.True(Ready(room, 0));
            Assert.True(Active(Boat0 + "imgReady") && !Active(Boat0 + "imgNotReady"));
            // The start button stays hidden until every boat is ready, which FillOtherBoat brings
            // about.
            Assert.DoesNotContain(Game + "btnStart", Screen);
            FillOtherBoat(room);
            WaitForText("[button] " + Game + "btnStart");
            // Clicking ready again takes the boat out of ready, hides start and gives back the
            // exit button.
            Player.Click(Boat0 + "btnReady");
            WaitFor(() => !Shows(Game + "btnStart"), 5, "start hidden again");
            Assert.False(Ready(room, 0));
            Assert.Contains("[button] " + Boat0 + "btnExitBoat", Screen);
        }

        [Fact]
        public void ALongPressOnACrewMateHandsThemTheCaptaincy()
        {
            var room = CreateSailingRoom();
            Player.Click(Boat0 + "btnJoinBoat");
            WaitForText(Boat0 + "positions0" + Seat + "\"Nam\"");
            Board("binh", 0, room);
            Board("chi", 0, room);
            WaitForText("[button] " + Boat0 + "btnReady");
            // A hold of 1.2 seconds on a crew mate opens that player's detail panel, and while it
            // is open the screen has no txtName line.
            Player.Hold(Boat0 + "positions1/SailingPlayer(Clone)", 1.2f);
            Assert.DoesNotContain("txtName", Screen);
            Player.Click(Boat0 + "positions1/SailingPlayer(Clone)/objDetail/btnSwapCaptain");
            // Passing the captaincy makes Binh captain on the server, and Nam's ready button turns
            // disabled as he is no longer captain.
            WaitFor(() => Crew(room, "binh").Item2, 5, "Binh captain");
            Assert.False(Crew(room, "nam").Item2);
            WaitForText("[button-disabled] " + Boat0 + "btnReady");
            // The client's own players follow the change of captain too.
            Assert.True(SailingGame.Instance.GetPlayer("Binh").IsCaptain);
            Assert.False(SailingGame.Instance.GetPlayer("Nam").IsCaptain);
        }

        [Fact]
        public void R5_AFriendInvitedIntoTheRoomIsThenInvitedOntoMyBoat()
        {
            Befriend("nam", "binh");
            using var binh = new SecondPlayer();
            binh.EnterWorld("binh");
            var room = CreateSailingRoom();
            Player.Click(Game + "sailingInvite/btnShowInvite");
            // Binh is the one friend and is online, so the list reads 1/1.
            WaitForText("sailingInvite/objInvite/txtStatus \"Trực tuyến 1/1\"");
            // A search of "x" matches no friend and leaves no search result.
            Player.Type(Game + "sailingInvite/objInvite/search", "x");
            Assert.DoesNotContain("searchResultContent/itemSailingInvite(Clone)", Screen);
            Player.Click("listFriendContent/itemSailingInvite(Clone)/btnInvite");
            binh.WaitForText("mời bạn vào phòng Đua thuyền");
            binh.Run("click NoticePopup(Clone)/btnConfirm");
            binh.WaitForText("scenes: SailingGame (active)");
            // Accepting seats Binh on the next land chair, and the invite list marks him as in the
            // room.
            WaitForText("land/chair1/sittingPos" + Seat + "\"Binh\"");
            WaitForText("txtStatusOnline \"<color=yellow>Đã ở trong phòng</color>\"");

            Player.Click(Boat0 + "btnJoinBoat");
            WaitForText(Boat0 + "positions0" + Seat + "\"Nam\"");
            // A long press on Binh's chair opens his detail with an invite onto Nam's boat, which
            // Nam has boarded first.
            Player.Hold("land/chair1/sittingPos/SailingPlayer(Clone)", 1.2f);
            Player.Click("chair1/sittingPos/SailingPlayer(Clone)/objDetail/btnInviteBoat");
            binh.WaitForText("<color=yellow>Nam</color> mời bạn lên thuyền");
            binh.Run("click NoticePopup(Clone)/btnConfirm");
            WaitForText(Boat0 + "positions1" + Seat + "\"Binh\"");
            // Binh is placed in seat 1 of Nam's boat, not as captain, and both clients show him
            // there.
            Assert.Equal(("0", false), Crew(room, "binh"));
            binh.WaitForText(Boat0 + "positions1" + Seat + "\"Binh\"");
        }

        [Fact]
        public void R8_R9_TheHostStartsTheRaceTheCaptainAnswersAndTheScoreboardShowsIt()
        {
            // A race of two team questions with Nam as captain.
            var room = StartRace(TeamQuestion, 2);
            Assert.Contains(Question + "txtTitle \"<color=white>Chặng </color>1<color=white>/2</color>\"", Screen);
            Assert.Contains("[button-disabled] " + Game + "sailingInvite/btnShowInvite", Screen);
            Assert.True(room.Match.Conns.ContainsKey(Server.User("nam")));
            // An answer of only a space leaves the send button disabled.
            Player.Type(Question + "ipfAnswer", " ");
            Assert.Contains("[button-disabled] " + Question + "btnSend", Screen);
            Player.Type(Question + "ipfAnswer", Answer());
            Player.Click(Question + "btnSend");
            WaitForText("popupSailingQuestionResult/titleTMP \"Chúc mừng đội bạn đã trả lời đúng\"");
            // The score of Nam's boat is read from the screen, so the ranking below can be checked
            // against the same number.
            string score = Regex.Match(Screen, Regex.Escape(Boat0) + "objScore/txtScore \"(\\d+)\"").Groups[1].Value;
            Assert.True(int.Parse(score) > 0, Screen);
            Assert.Contains(Boat1 + "objScore/txtScore \"0\"", Screen);
            // The boat that scored goes faster than the other once the result is off.
            WaitFor(() => SailingGame.Instance.Boats[0].transform.position.z < SailingGame.Instance.Boats[1].transform.position.z - 1f, 6, "my boat ahead");

            Player.Click(Game + "sailingRanking/btnShowRanking");
            const string rows = "objRanking/content/SailingBoatRanking(Clone)";
            // The first ranking row has the same score as the boat, with Nam in yellow as its
            // player, and the second row has 0.
            WaitForText(rows + "/txtScore \"" + score + "\"");
            Assert.Contains(rows + "/listPlayer/SailingPlayerRanking(Clone)/tmpName \"<color=yellow>Nam</color>\"", Screen);
            Assert.Contains(rows + "/listPlayer/SailingPlayerRanking(Clone)/score \"" + score + "\"", Screen);
            Assert.Contains(rows + "#1/txtScore \"0\"", Screen);
            Player.Click("objRanking/btnClose");
            Assert.DoesNotContain("objRanking", Screen);
        }

        [Fact]
        public void ACrewMateAnswersAPersonalQuestionWhenTimeRunsOut()
        {
            // Races last four seconds here, so the question's time runs out within the wait below.
            Server.State.Seed.Match.SailingTime = 4;
            StartRace(PersonalQuestion, 1, captain: false);
            // As a crew mate Nam gets an answer field, and what he types counts without sending
            // once the time runs out.
            Assert.Contains("[input] " + Question + "ipfAnswer", Screen);
            Player.Type(Question + "ipfAnswer", Answer());
            WaitForText("popupSailingQuestionResult/titleTMP \"Chúc mừng đội bạn đã trả lời đúng\"", 10);
            Assert.DoesNotContain(Boat0 + "objScore/txtScore \"0\"", Screen);
            lock (Server.State.Sync)
            {
                // The server counts one correct answer for Nam.
                Assert.Equal(1, Server.User("nam").Stat("correctAnswers"));
            }
        }

        [Fact]
        public void TheRaceEndsWithMyBoatsResultAndIGoBackAfterConfirming()
        {
            var nam = Server.User("nam");
            // Gold is taken before the race so the reward can be checked as an increase.
            int gold = nam.Gold;
            var room = StartRace(TeamQuestion, 1);
            Player.Type(Question + "ipfAnswer", Answer());
            Player.Click(Question + "btnSend");
            WaitForText("sailingResult/txtGoldReward \"+100\"", 15);
            Assert.Contains("sailingResult/txtExpReward \"+150\"", Screen);
            Assert.Contains("sailingResult/content/itemResultItem(Clone)/txtName \"Nam\"", Screen);
            // The bar runs from my exp before the race (40) by the reward (150) toward the 300 of level 5.
            WaitFor(() => Regex.IsMatch(Screen, "sailingResult/txtSliderExp \"19\\d/300\""), 5, "the exp bar filled");
            Assert.Contains("sailingResult/txtCurrentLevel \"5\"", Screen);
            // The server's gold rises by the 100 shown, and exp becomes 40 + 150 = 190.
            Assert.Equal((gold + 100, 190), (nam.Gold, nam.Exp));
            Player.Wait(0.5f);
            // No notice pops up over the results.
            Assert.DoesNotContain("NoticePopup", Screen);

            Player.Click("sailingResult/btnBack");
            // Going back from the result then cancelling the confirmation keeps Nam in the room;
            // confirming takes him to the world and out of the room.
            Player.Click(Game + "objConfirm/btnBack");
            Assert.DoesNotContain("objConfirm", Screen);
            Assert.True(InRoom(room, "nam"));
            Player.Click("sailingResult/btnBack");
            Player.Click(Game + "objConfirm/btnConfirm");
            WaitFor(() => IsLoaded("MainGame") && IsLoaded("UIGlobal"), 10, "the world");
            Assert.False(InRoom(room, "nam"));
        }

        [Fact]
        public void PlayersNamesHideAndShowForEveryoneInTheRoom()
        {
            var room = CreateSailingRoom();
            Player.Click(Game + "tglShowPlayerName");
            // Turning the toggle off hides Nam's name on his screen.
            WaitFor(() => !Shows("\"Nam\""), 5, "my name hidden");
            Assert.Contains("[toggle off] " + Game + "tglShowPlayerName", Screen);
            Board("binh", 1, room);
            WaitFor(() => SailingGame.Instance.GetPlayer("Binh") != null, 5, "Binh in the room");
            // A player who boards after that shows without a name as well.
            Assert.DoesNotContain("\"Binh\"", Screen);
            Player.Click(Game + "tglShowPlayerName");
            // Turning the toggle back on shows both names at once.
            Assert.Contains("land/chair0/sittingPos" + Seat + "\"Nam\"", Screen);
            Assert.Contains(Boat1 + "positions0" + Seat + "\"Binh\"", Screen);
        }

        // A sailing room kept by the server, made by an owner who plays elsewhere.
        private ServerRoom MakeSailingRoom(string owner, int boats, int seats)
        {
            lock (Server.State.Sync)
            {
                // The boat count and seats per boat go into the config, e.g. 3 and 4 give
                // {"Team":3,"PlayersPerTeam":4}, and the name uses the owner's display name, as in
                // "Thuyền của Binh".
                var body = JObject.FromObject(new
                {
                    regionId = "SailingGame",
                    roomName = "Thuyền của " + Server.User(owner).DisplayName,
                    configJson = "{\"Team\":" + boats + ",\"PlayersPerTeam\":" + seats + "}"
                });
                Server.Lobby.Create(Server.User(owner), body);
                return Server.State.Rooms.Last();
            }
        }

        // Nam makes a room from the sailing NPC's form (the player count is the number of boats, 3 seats each).
        private ServerRoom CreateSailingRoom(int boats = 2)
        {
            OpenRooms("nam", "objSailingGame");
            Player.Click("RoomUI/list/btnCreateRoom");
            const string form = "RoomUI/create/createTicket/";
            Player.Type(form + "ipfName", "Đua thuyền");
            Player.Click(form + "tgMaxPlayer");
            // The count typed is the number of boats, each of three seats, as the test that boards
            // checks on the server.
            Player.Type(form + "ipfMaxPlayer", boats.ToString());
            Player.Click(form + "btnCreate");
            WaitFor(() => IsLoaded("SailingGame") && Shows("land/chair0/sittingPos" + Seat + "\"Nam\""), 10, "my sailing room");
            // Single expects this to be the one room on the server.
            return Server.State.Rooms.Single();
        }

        // Another player joins the room and boards the boat.
        private void Board(string user, int boat, ServerRoom room)
        {
            // The join must come before the team request, and the boat goes as a string team id.
            Ask(user, UserGameAction.REQUEST_JOIN_ROOM, new { RoomId = room.Id });
            Ask(user, UserGameAction.REQUEST_JOIN_TEAM, new { TeamId = boat.ToString(), RoomId = room.Id });
        }

        private void FillOtherBoat(ServerRoom room)
        {
            // Three players fill boat 1; Dung boards first, and the ready is asked as Dung with
            // team "1".
            foreach (string user in new[] { "dung", "hoa", "giang" })
            {
                Board(user, 1, room);
            }
            Ask("dung", UserGameAction.READY_PLAY_GAME, new { TeamId = "1", RoomId = room.Id });
        }

        // Two full boats, mine (as captain, or as Binh's crew mate) readied, and the race started with
        // that many questions of the type; the others never connect to the race.
        private ServerRoom StartRace(int questionType, int questions, bool captain = true)
        {
            // Others in the race never connect, so the server's wait for connections is cut to one
            // second; the seed is set before the room is made.
            Server.State.Seed.Match.ConnectSeconds = 1;
            Server.State.Seed.Match.SailingQuestions = questions;
            // Only questions of the chosen type are kept, so Answer can find the shown one by its
            // title.
            Server.State.Seed.SailingQuestions.RemoveAll(q => q.Type != questionType);
            var room = CreateSailingRoom();
            // As crew mate, Binh boards first and takes seat 0 and the captaincy, so Nam ends up
            // in seat 1.
            if (!captain)
            {
                Board("binh", 0, room);
                WaitForText(Boat0 + "positions0" + Seat + "\"Binh\"");
            }
            Player.Click(Boat0 + "btnJoinBoat");
            WaitForText(Boat0 + (captain ? "positions0" : "positions1") + Seat + "\"Nam\"");
            // The third seat goes to Binh when Nam is captain, or to Chi when Binh is.
            Board(captain ? "binh" : "chi", 0, room);
            if (captain)
            {
                Board("chi", 0, room);
                WaitForText("[button] " + Boat0 + "btnReady");
                Player.Click(Boat0 + "btnReady");
            }
            else
            {
                // Binh is the captain here, so his boat is readied through the server.
                Ask("binh", UserGameAction.READY_PLAY_GAME, new { TeamId = "0", RoomId = room.Id });
            }
            FillOtherBoat(room);
            WaitForText("[button] " + Game + "btnStart");
            Player.Click(Game + "btnStart");
            // The race has begun once a question is shown.
            WaitForText(Question + "txtQuestion", 15);
            return room;
        }

        private string Answer()
        {
            // The question's title is read from the screen; Single throws unless exactly one seed
            // question has it.
            string title = Regex.Match(Screen, Regex.Escape(Question) + "txtQuestion \"([^\"]*)\"").Groups[1].Value;
            return Server.State.Seed.SailingQuestions.Single(q => q.Title == title).Answer;
        }

        private (string, bool) Crew(ServerRoom room, string user)
        {
            lock (Server.State.Sync)
            {
                var member = room.Member(Server.User(user));
                // The member must exist, so this is only for users in the room; a team of "-1"
                // means on land.
                return (member.TeamId, member.IsCaptain);
            }
        }

        private bool Ready(ServerRoom room, int boat)
        {
            lock (Server.State.Sync)
            {
                // Readiness is kept by boat index.
                return room.TeamReady[boat];
            }
        }
    }
}
