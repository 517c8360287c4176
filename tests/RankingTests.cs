extern alias server;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ServerState = server::GameServer.State;

namespace Game.Tests
{
    // Leaderboards: the Ranking scene opened from the ranking NPC, against the server stand-in.
    public class RankingTests : GameTest
    {
        private void Change(Action<ServerState> change)
        {
            lock (Server.State.Sync)
            {
                change(Server.State);
            }
        }

        private static GameObject Find(string path) => UnityPlayer.Player.Find(path);

        private static string Cell(int i, string part) => "RankingInScenePopup/list/Cell " + i + "/" + part;

        private void OpenRanking()
        {
            EnterWorld();
            WaitFor(() => Config.Instance.MyPlayer != null, 10, "own avatar");
            Player.Enter("NPCSpawn/objRankTyping");
            WaitForText("RoomUI/dialog/txtDetail");
            Player.Click("RoomUI/dialog/btnYes");
            WaitFor(() => IsLoaded("Ranking") && !IsLoaded("RoomUI") && RankingDataManager.Instance.bELeaderBoardCategoryRanking != null, 10, "leaderboard categories");
        }

        // Opens a board and waits for its rows: the pinned row shows once the server's answer is in.
        private void OpenBoard(string category)
        {
            Player.Click("PopupRanking/btn" + category);
            WaitForText("RankingInScenePopup/itemPlayer/avatar/txtName \"Nam\"");
        }

        // A button per category; the board's title and periods are those of the server's tree; closing ends it.
        [Fact]
        public void OpensTheLeaderboardsTheServerLists()
        {
            Change(s => s.Seed.RankingCategories.First(c => c.Name == "RICH").Text = "Top vàng");
            OpenRanking();
            foreach (string category in Enum.GetNames(typeof(BECategoryName)))
            {
                Assert.Contains("[button] PopupRanking/btn" + category + " ", Screen);
            }
            Assert.False(Find("PopupRanking/popupShowData").activeSelf);

            OpenBoard("RICH");
            Assert.Contains("popupShowData/txtTitle \"Top vàng\"", Screen);
            Assert.Equal(new[] { "Tất cả", "Tuần này", "Tháng này" }, Find("dropdownTime").GetComponent<Dropdown>().options.Select(o => o.text));
            Assert.False(Find("popupShowData/btnQuick").activeSelf);

            Player.Click("popupShowData/btnClose");
            Assert.False(Find("PopupRanking/popupShowData").activeSelf);
            Player.Click("PopupRanking/btnClose");
            WaitFor(() => !IsLoaded("Ranking"), 5, "Ranking closed");
        }

        // Rows ranked by the server from its users' gold, top three with icons, my own row pinned with my rank;
        // "Quick" ranks only me and my friends.
        [Fact]
        public void ShowsTheBoardRankedByTheServerWithMyRowPinned()
        {
            Change(s => s.Users.First(u => u.UserName == "binh").Gold = 5000);
            OpenRanking();
            OpenBoard("RICHEST");
            Assert.Contains(Cell(0, "avatar/txtName \"Binh\""), Screen);
            Assert.Contains(Cell(1, "avatar/txtName \"Nam\""), Screen);
            Assert.Contains(Cell(2, "avatar/txtName \"Chi\""), Screen);
            Assert.Contains(Cell(3, "txtRankIndex \"4\""), Screen);
            Assert.True(Find(Cell(0, "imgRankIcon")).activeSelf);
            Assert.False(Find(Cell(0, "txtRankIndex")).activeSelf);
            Assert.Contains("itemPlayer/txtRankIndex \"2\"", Screen);
            Assert.Contains("itemPlayer/txtAchievement \"<size=20><color=#FFFFFF>3000</color></size>", Screen);

            Change(s => s.Friends[ServerState.PairKey(Server.User("nam").Id, Server.User("chi").Id)] = DateTime.UtcNow);
            Player.Click("popupShowData/btnQuick");
            WaitForText("RankingInScenePopup/itemPlayer/avatar/txtName \"Nam\"");
            Assert.Contains(Cell(0, "avatar/txtName \"Nam\""), Screen);
            Assert.Contains(Cell(1, "avatar/txtName \"Chi\""), Screen);
            Assert.DoesNotContain(Cell(2, ""), Screen);
            Assert.Contains("itemPlayer/txtRankIndex \"1\"", Screen);
        }

        // A board nobody is on shows its no-data state and "_" for my rank; another period computes it anew.
        [Fact]
        public void AnEmptyBoardShowsItsNoDataState()
        {
            OpenRanking();
            OpenBoard("WEEK");
            Assert.Contains("noDataObj/txtNoData \"Chưa có dữ liệu\"", Screen);
            Assert.Contains("itemPlayer/txtRankIndex \"_\"", Screen);
            Assert.DoesNotContain("RankingInScenePopup/list/Cell", Screen);

            Change(s => s.Users.First(u => u.UserName == "nam").Events.Add((DateTime.UtcNow, "exp", 40)));
            Player.Type("dropdownTime", "Tuần này");
            WaitForText(Cell(0, "avatar/txtName \"Nam\""));
            Assert.False(Find("RankingInScenePopup/noDataObj").activeSelf);
            Assert.Contains("itemPlayer/txtRankIndex \"1\"", Screen);
        }
    }
}
