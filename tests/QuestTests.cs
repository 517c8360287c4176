/*
 * Tests daily quests and achievements through the Quest scene and checks the results on the
 * server's user record. Change and Read hold the Server.State.Sync lock around every read or write
 * of a user, so test edits don't interleave with other code that takes the same lock. Data changed
 * after EnterWorld but before OpenQuests still shows, because the lists load when the scene opens.
 * The pairs used here are quest key 4 ↔ row quest3, key 3 ↔ row quest2, and received id 1 ↔ row
 * quest0.
 */
extern alias server;
using System;
using UnityEngine;
using Xunit;
using ServerUser = server::GameServer.User;

namespace Game.Tests
{
    // Daily quests and achievements: the Quest scene opened from the HUD, against the server stand-in.
    public class QuestTests : GameTest
    {
        /// <summary>
        /// The lock covers the whole delegate, so a change to several fields lands as one step.
        /// </summary>
        private void Change(Action<ServerUser> change, string userName = "nam")
        {
            lock (Server.State.Sync)
            {
                change(Server.User(userName));
            }
        }

        /// <summary>
        /// A collection returned from here is the live object; the milestone test copies its array
        /// inside the lock with Clone.
        /// </summary>
        private T Read<T>(Func<ServerUser, T> read, string userName = "nam")
        {
            lock (Server.State.Sync)
            {
                return read(Server.User(userName));
            }
        }

        private static GameObject Find(string path) => UnityPlayer.Player.Find(path);

        /// <summary>
        /// A quest with no entry counts as 0.
        /// </summary>
        private int QuestProgress(int type) => Read(u => u.QuestProgress.TryGetValue(type, out var v) ? v : 0);

        private void OpenQuests()
        {
            Player.Click("UIGlobal/btnQuest");
            // The last of the five rows appearing shows that the list is fully built.
            WaitForText("quest4/txtContent");
        }

        private void OpenAchievements()
        {
            OpenQuests();
            Player.Click("btnNavAchie/button");
            WaitForText("achievement4/txtContent");
        }

        /// <summary>
        /// For example, Row("quest0", "txtContent", "Đăng nhập") gives quest0/txtContent "Đăng
        /// nhập".
        /// </summary>
        private static string Row(string row, string part, string text) => row + "/" + part + " \"" + text + "\"";

        // The list shows each quest's progress from the server, done ones to claim, the others to go to.
        [Fact]
        public void OpensTheDailyQuestsWithTheirProgress()
        {
            EnterWorld();
            // Progress 2 on key 4 shows on row quest3 as "2/5".
            Change(u => u.QuestProgress[4] = 2);
            OpenQuests();
            Assert.Contains("txtDescribe \"Danh sách nhiệm vụ (5)\"", Screen);
            Assert.True(Shows(Row("quest0", "txtContent", "Đăng nhập")) && Shows(Row("quest0", "imgSliderTarget/counterText", "1/1")));
            Assert.True(Shows("[button] DailyQuest/scrollQuest/GroupQuestItem(Clone)/quest0/btnClaim \"Nhận\""));
            Assert.True(Shows(Row("quest3", "txtContent", "Thiện xạ")) && Shows(Row("quest3", "imgSliderTarget/counterText", "2/5")));
            // An unfinished quest's button reads "Đến" (go) instead of a claim button.
            Assert.True(Shows(Row("quest3", "decribeElementGold/txtDescribe", "50")) && Shows(Row("quest3", "btnClaim", "Đến")));
            Assert.True(Find("quest0/iconDone").activeSelf);
            Assert.False(Find("quest3/iconDone").activeSelf);

            Player.Click("DailyQuest/btnExit1");
            WaitFor(() => !IsLoaded("Quest"), 5, "Quest closed");
        }

        // A finished quest pays once; the row then shows it received, also after reopening.
        [Fact]
        public void ClaimsAFinishedQuestOnce()
        {
            EnterWorld();
            OpenQuests();
            // Claiming pays 20 gold, 3000 to 3020, and adds id 1 to QuestReceived.
            Player.Click("quest0/btnClaim");
            WaitForText(Row("quest0", "btnClaim", "Đã nhận"));
            WaitForText("txtGold \"3,020\"");
            Assert.Equal(3020, Read(u => u.Gold));
            Assert.Contains(1, Read(u => u.QuestReceived));

            // The button is now disabled, so Click throws.
            Assert.Throws<InvalidOperationException>(() => Player.Click("quest0/btnClaim"));
            Player.Click("DailyQuest/btnExit2");
            WaitFor(() => !IsLoaded("Quest"), 5, "Quest closed");
            OpenQuests();
            Assert.True(Shows("[button-disabled] DailyQuest/scrollQuest/GroupQuestItem(Clone)/quest0/btnClaim \"Đã nhận\""));
            // Reopening shows it received, and the gold is unchanged, so the reward was not paid
            // twice.
            Assert.Equal(3020, Read(u => u.Gold));
        }

        // "go" on the visit quest closes Quest and walks the avatar to the library NPC.
        [Fact]
        public void GoWalksToTheQuestsNpc()
        {
            EnterWorld();
            // "Go" moves MyPlayer, so the avatar must exist first.
            WaitFor(() => Config.Instance.MyPlayer != null, 10, "own avatar");
            OpenQuests();
            Player.Click("quest2/btnClaim");
            WaitFor(() => !IsLoaded("Quest"), 5, "Quest closed");
            Transform npc = Find("NPCSpawn/objLibrary").transform;
            WorldPlayer me = Config.Instance.MyPlayer;
            // The walk target is the first map's id followed by "-npc4".
            Assert.Equal(Server.State.Seed.Maps[0].Id + "-npc4", me.IdNpcTarget);
            // Arrival means the movement state is back to Normal within 0.6 units of the NPC.
            WaitFor(() => me.NavMesh.StateMove == StateMove.Normal && Vector3.Distance(me.transform.position, npc.position) < 0.6f, 10, "arrival at the library");
        }

        // The gift-a-friend quest has no NPC; "go" opens the friends list instead.
        [Fact]
        public void GoOnTheGiftQuestOpensFriends()
        {
            EnterWorld();
            OpenQuests();
            Player.Click("quest1/btnClaim");
            WaitFor(() => IsLoaded("Friend") && !IsLoaded("Quest"), 5, "Friend open, Quest closed");
        }

        // Achievement rows with their level stars and the milestone bar with its four gift thresholds.
        [Fact]
        public void ShowsAchievementsWithTheMilestoneBar()
        {
            EnterWorld();
            // Two claimed levels of ach-gold give two stars on achievement2 and a star total of 2.
            Change(u => u.Claimed["ach-gold"] = 2);
            OpenAchievements();
            Assert.Contains("txtDescribe \"Danh sách thành tựu (5)\"", Screen);
            Assert.True(Shows(Row("achievement2", "txtContent", "Phú ông")) && Shows(Row("achievement2", "imgSliderTarget/counterText", "0/1,000")));
            Assert.Equal(2, Find("achievement2/starDisplay").GetComponent<StarDisplay>().CurrentStars);
            Assert.Equal(0, Find("achievement0/starDisplay").GetComponent<StarDisplay>().CurrentStars);
            Assert.True(Shows("sliderGift/txtAchieStar \"2\""));
            Assert.True(Shows("sliderGift/txtLimitGift0 \"10\"") && Shows("sliderGift/txtLimitGift3 \"100\""));
            // Claim-all stays disabled because 2 stars are below the first threshold of 10.
            Assert.True(Shows("[button-disabled] DailyQuest/achieObj/sliderGift/btnAchieReciveAll"));
            Assert.False(Find("quest0").activeInHierarchy);
        }

        // A reached level is claimed, paid and the list reloads with the next level; an unreached one can't be.
        [Fact]
        public void ClaimsAnAchievementLevelWhenReached()
        {
            EnterWorld();
            OpenAchievements();
            // The unreached achievement4 is disabled, so Click throws.
            Assert.True(Shows("[button-disabled] DailyQuest/scrollAchivement/GroupQuestItem(Clone)/achievement4/btnClaim"));
            Assert.Throws<InvalidOperationException>(() => Player.Click("achievement4/btnClaim"));

            Player.Click("achievement0/btnClaim");
            // After level 1 is claimed, the counter moves to the next level's target of 5.
            WaitForText(Row("achievement0", "imgSliderTarget/counterText", "1/5"));
            Assert.Equal(1, Read(u => u.Claimed["ach-login"]));
            Assert.Equal(3020, Read(u => u.Gold));
            Assert.Equal(1, Find("achievement0/starDisplay").GetComponent<StarDisplay>().CurrentStars);
            Assert.True(Shows("sliderGift/txtAchieStar \"1\""));
        }

        // Claim-all takes the gifts whose threshold is reached and not yet received, and turns their buttons off.
        [Fact]
        public void ClaimsTheReachedMilestoneGifts()
        {
            EnterWorld();
            Change(u =>
            {
                // Five levels each give 10 stars, which reaches the first threshold of 10 and none
                // of the others.
                u.Claimed["ach-login"] = 5;
                u.Claimed["ach-gold"] = 5;
            });
            OpenAchievements();
            Assert.True(Shows("[button] DailyQuest/achieObj/sliderGift/btnGift0/button"));
            Assert.True(Shows("[button-disabled] DailyQuest/achieObj/sliderGift/btnGift1/button"));

            Player.Click("sliderGift/btnAchieReciveAll");
            WaitForText("[button-disabled] DailyQuest/achieObj/sliderGift/btnGift0/button");
            Assert.True(Shows("[button-disabled] DailyQuest/achieObj/sliderGift/btnAchieReciveAll"));
            // Only gift 0 is marked received.
            Assert.Equal(new[] { true, false, false, false }, Read(u => (bool[])u.MilestoneGifts.Clone()));
            // 3050 is the starting 3000 plus the 50 paid for gift 0.
            Assert.Equal(3050, Read(u => u.Gold));
        }

        // Walking into an NPC counts one visit to each NPC for the visit quest, which the quest list then shows.
        [Fact]
        public void VisitingNpcsRaisesTheVisitQuest()
        {
            EnterWorld();
            WaitFor(() => Config.Instance.MyPlayer != null, 10, "own avatar");
            Player.Enter("NPCSpawn/objLibrary");
            // Checked through the server record, which the client cannot change locally.
            WaitFor(() => QuestProgress(3) == 1, 5, "one visit");
            Player.Key("W");
            Player.Enter("NPCSpawn/objLibrary");
            Player.Key("W");
            Player.Enter("NPCSpawn/objMathBattle");
            WaitFor(() => QuestProgress(3) == 2, 5, "two visits");
            Player.Key("W");
            OpenQuests();
            // Row quest2 reads quest key 3, which is two of three visits.
            Assert.True(Shows(Row("quest2", "imgSliderTarget/counterText", "2/3")));
        }
    }
}
