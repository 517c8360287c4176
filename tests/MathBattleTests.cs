/*
 * Drives rooms of the math battle and the online typing game with up to three clients, then checks
 * the screen dump and the server's user records. Player (account "nam") creates the room, and each
 * SecondPlayer is a separate client driven by text commands through Run. StartMatch sets the
 * server's question count before the room exists, then returns only once both players' inputs are
 * enabled. Question pulls the current balloon text out of the dump so a test can type or compute
 * the answer. Expected lines have the form path "text", and a bracketed prefix such as [input] or
 * [input-disabled] gives the widget's state.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    // Playing a math battle or online typing match with two accounts.
    public class MathBattleTests : RoomTest
    {
        /// <summary>
        /// Question builds its regex from this path, so if the balloon's hierarchy changes, every
        /// test that reads a question breaks.
        /// </summary>
        private const string Balloon = "MathBattleBalloon(Clone)/txtContent";

        [Fact]
        public void ARightAnswerScoresForAllAndAWrongOneDoesNot()
        {
            using var binh = new SecondPlayer();
            // Two questions keep the match running after the first answer, so the test can see the
            // scoreboard and the input being enabled again.
            StartMatch(binh, "objTypingOnline", 2);
            string word = Question(Screen);
            Player.Type("MathBattleGame/ipfContent", word);
            Player.Key("Return");
            WaitForText("playerTrans4/MathBattlePlayer(Clone)/txtScore \"1\"");
            // A correct answer locks nam's input for the rest of the round.
            Assert.Contains("[input-disabled] MathBattleGame/ipfContent", Screen);
            binh.WaitForText("playerTrans4/MathBattlePlayer(Clone)/txtScore \"1\"");
            // The trailing "x" makes binh's answer wrong, and it is sent with the shoot button
            // instead of Return.
            binh.Run("type MathBattleGame/ipfContent " + word + "x");
            binh.Run("click MathBattleGame/btnShoot");
            // A wrong answer also locks the input.
            binh.WaitForText("[input-disabled] MathBattleGame/ipfContent");
            // Waits up to 15 seconds for nam's input to come back, which happens when the next
            // question starts.
            WaitForText("[input] MathBattleGame/ipfContent", 15);
            Assert.Contains("playerTrans1/MathBattlePlayer(Clone)/txtScore \"0\"", Screen);
        }

        [Fact]
        public void ASpectatorCannotShootAndLeavesAfterTheMatch()
        {
            // With one question, the match ends after the first round and the end-of-game screen
            // can be checked.
            Server.State.Seed.Match.Questions = 1;
            using var binh = new SecondPlayer();
            using var chi = new SecondPlayer();
            binh.EnterWorld("binh");
            chi.EnterWorld("chi");
            // The tgViewer toggle on the room form makes nam a spectator, so binh and chi are the
            // two players.
            CreateRoom("objMathBattle", "tgViewer");
            JoinFromList(binh);
            JoinFromList(chi);
            binh.Run("click mathBattleStatus/btnReady");
            chi.Run("click mathBattleStatus/btnReady");
            WaitForText("[button] MathBattleGame/mathBattleStatus/btnStart");
            Player.Click("mathBattleStatus/btnStart");
            WaitForText(Balloon, 15);
            binh.WaitForText("[input] MathBattleGame/ipfContent");
            Assert.DoesNotContain("MathBattleGame/ipfContent", Screen);
            Assert.DoesNotContain("MathBattleGame/btnShoot", Screen);
            Player.Key("Return");
            // Type fails with InvalidOperationException because the spectator has no answer field.
            Assert.Throws<InvalidOperationException>(() => Player.Type("MathBattleGame/ipfContent", Question(Screen)));
            chi.WaitForText("[input] MathBattleGame/ipfContent");
            binh.Run("key Return");
            chi.Run("key Return");
            // The spectator's end-of-game view is the exit button, not the result panel that
            // players get.
            WaitForText("goViewerEndGame/viewerControl/exitButton", 15);
            Assert.DoesNotContain("resultPanel", Screen);
            Player.Wait(0.1f);
            Player.Click("goViewerEndGame/viewerControl/exitButton");
            WaitFor(() => IsLoaded("MainGame"), 10, "the world");
            var room = Server.State.Rooms.Single();
            WaitFor(() => !InRoom(room, "nam"), 5, "out of the room");
            // Once nam, the owner, has left, the server hands ownership to binh.
            Assert.Equal(Server.User("binh"), room.Owner);
        }

        [Fact]
        public void TheLiveRankingOpensAndCloses()
        {
            CreateRoom();
            JoinReady("chi");
            WaitForText("txtName \"Chi\"");
            Assert.DoesNotContain("popupRanking", Screen);
            Player.Click("MathBattleGame/ranking/btnShow");
            WaitForText("popupRanking/content/MathBattleRankingItem(Clone)/txtName \"Chi\"");
            // A "#1" suffix marks the second sibling with the same name, so Chi is listed first
            // and Nam second.
            Assert.Contains("popupRanking/content/MathBattleRankingItem(Clone)#1/txtName \"Nam\"", Screen);
            Assert.DoesNotContain("ranking/btnShow", Screen);
            Player.Click("MathBattleGame/ranking/popupRanking/btnHide");
            // Polled because the popup does not close within the click.
            WaitFor(() => !Shows("popupRanking"), 5, "the ranking closed");
            Assert.Contains("[button] MathBattleGame/ranking/btnShow", Screen);
        }

        [Fact]
        public void MathResultsFollowTheScoreboardAndGiveTheTickets()
        {
            var nam = Server.User("nam");
            int gold = nam.Gold;
            using var binh = new SecondPlayer();
            // The fill step turns on the item reward and asks for 2 tickets for 1 rewarded player,
            // so only the winner is paid.
            StartMatch(binh, "objMathBattle", 1, () =>
            {
                Player.Click("RoomUI/create/createTicket/tgRequireItem");
                Player.Type("RoomUI/create/createTicket/ipfNumberPlayerReward", "1");
                Player.Type("RoomUI/create/createTicket/ipfAmountReward", "2");
            });
            // The question has the shape "a op b": for "7 - 3" the split gives ["7","-","3"], and
            // the typed answer is 4.
            string[] sum = Question(Screen).Split(' ');
            int a = int.Parse(sum[0]), b = int.Parse(sum[2]);
            // Any operator other than + or - is treated as multiplication.
            Player.Type("MathBattleGame/ipfContent", (sum[1] == "+" ? a + b : sum[1] == "-" ? a - b : a * b).ToString());
            Player.Click("MathBattleGame/btnShoot");
            binh.Run("type MathBattleGame/ipfContent -1");
            binh.Run("key Return");
            WaitForText("resultPanel/txtRank \"1\"", 15);
            Assert.Contains("resultPanel/txtNumberCorrect \"1\"", Screen);
            Assert.Contains("resultPanel/txtGoldBonus \"+100\"", Screen);
            Assert.Contains("resultPanel/txtExpBonus \"+150\"", Screen);
            Assert.Contains("panelRewardTicket/txtAmountTicket \"+2\"", Screen);
            Assert.DoesNotContain("txtWpm", Screen);
            // 190 is nam's exp after the +150 bonus, and the server record on the line below must
            // agree with it.
            WaitForText("resultPanel/txtSliderExp \"190/300\"");
            binh.WaitForText("resultPanel/txtRank \"2\"");
            Assert.Contains("resultPanel/txtGoldBonus \"+60\"", binh.Screen());
            Assert.Equal((gold + 100, 190, 3), (nam.Gold, nam.Exp, nam.Items["ticket_bronze"]));
            // binh finished second, outside the single rewarded place, so he gets no ticket.
            Assert.False(Server.User("binh").Items.ContainsKey("ticket_bronze"));
            Player.Click("resultPanel/btnContinue");
            WaitFor(() => IsLoaded("MainGame") && IsLoaded("UIGlobal"), 10, "the world");
        }

        [Fact]
        public void TypingResultsShowTheWordsPerMinute()
        {
            // Zeroing first means the final equality proves the server stored the newly measured
            // speed.
            Server.User("nam").Wpm = 0;
            using var binh = new SecondPlayer();
            StartMatch(binh, "objTypingOnline", 1);
            Player.Type("MathBattleGame/ipfContent", Question(Screen));
            Player.Key("Return");
            binh.Run("key Return");
            WaitForText("resultPanel/txtRank \"1\"", 15);
            // Takes the digits from the txtWpm line; int.Parse throws if the line is missing.
            int wpm = int.Parse(Regex.Match(Screen, "resultPanel/txtWpm \"(\\d+)\"").Groups[1].Value);
            Assert.True(wpm > 0);
            Assert.Equal(wpm, Server.User("nam").Wpm);
        }

        private static string Question(string screen)
        {
            // A failed match yields an empty group value, so this returns "" when no balloon is on
            // screen.
            return Regex.Match(screen, Regex.Escape(Balloon) + " \"([^\"]*)\"").Groups[1].Value;
        }

        // nam makes a room of the NPC's game (the form filled further by fill), binh joins and is ready, nam starts,
        // and the first balloon can be shot by both.
        private void StartMatch(SecondPlayer binh, string npc, int questions, Action fill = null)
        {
            // Set before the room is created, so that the new match picks up the count.
            Server.State.Seed.Match.Questions = questions;
            binh.EnterWorld("binh");
            OpenRooms("nam", npc);
            Player.Click("RoomUI/list/btnCreateRoom");
            Player.Type("RoomUI/create/createTicket/ipfName", "Phòng của Nam");
            if (fill != null)
            {
                // Ticket fields depend on the ticket inventory, so the fill step waits until at
                // least one ticket is loaded.
                WaitFor(() => InventoryManager.Instance.InventoryTicketDatas.Count > 0, 5, "my tickets");
                fill();
            }
            Player.Click("RoomUI/create/createTicket/btnCreate");
            WaitFor(() => IsLoaded("MathBattleGame") && Shows("mathBattleStatus/btnStart"), 10, "my room");
            JoinFromList(binh, npc);
            binh.Run("click mathBattleStatus/btnReady");
            // The start button only becomes a live button after binh is ready.
            WaitForText("[button] MathBattleGame/mathBattleStatus/btnStart");
            Player.Click("mathBattleStatus/btnStart");
            // Both inputs being enabled means the first question is up for both players.
            WaitForText("[input] MathBattleGame/ipfContent", 15);
            binh.WaitForText("[input] MathBattleGame/ipfContent");
        }
    }
}
