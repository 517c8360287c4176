/*
 * Opens the Profile scene for the logged-in account or for another player, and compares what it
 * shows with the server's user records. Tests change a server user before EnterWorld, so the
 * client loads the changed values. OpenMyProfile and OpenBinhsProfile each end by waiting for the
 * display name, the sign that the profile data has arrived. Find and Get read Unity objects
 * directly where the screen dump is not enough, such as sprite names and active flags.
 */
extern alias server;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Profile: the Profile scene opened from the HUD, against the server stand-in.
    public class ProfileTests : GameTest
    {
        private const string Info = "UIProfile/profileInfo/";
        private const string Rows = "profileAchievementInfo/content/ProfileAchievementItemInfo(Clone)";

        /// <summary>
        /// Looks the user up on the server again on every access, so reads see later server-side
        /// changes.
        /// </summary>
        private server::GameServer.User Nam => Server.User("nam");

        // The HUD's profile button, then the panels fill once my info and inventory are in.
        private void OpenMyProfile()
        {
            Player.Click("UIGlobal/btnProfile");
            WaitForText(Info + "txtDisplayName \"Nam\"");
        }

        // Binh stands in front of my avatar (he entered where he last left), and I click his avatar.
        private SecondPlayer OpenBinhsProfile()
        {
            // The z of 5 matches the z > 4 check below, which tells the seeded spawn point apart
            // from wherever the avatar appears first.
            Server.User("binh").Positions["map-city"] = new[] { 0f, 0.5f, 5f };
            EnterWorld();
            // If anything fails before the return, the client is disposed and the error rethrown;
            // on success the caller owns it and disposes it with using.
            var binh = new SecondPlayer();
            try
            {
                binh.EnterWorld("binh");
                WorldPlayer avatar = null;
                // The lambda assigns avatar as a side effect and is polled until the avatar named
                // "Binh" exists and stands at the seeded spot.
                WaitFor(() => (avatar = DraneTia.LobbyRoomManager.Instance.GetPlayer("Binh")) != null && avatar.transform.position.z > 4f, 15, "Binh's avatar");
                // Clicks the avatar through the hierarchy path of its game object.
                Player.Click(UnityPlayer.Player.Path(avatar.gameObject));
                WaitForText(Info + "txtDisplayName \"Binh\"");
                return binh;
            }
            catch
            {
                binh.Dispose();
                throw;
            }
        }

        private static GameObject Find(string path) => UnityPlayer.Player.Find(path);

        /// <summary>
        /// Returns the first component of type T on the object at the path.
        /// </summary>
        private static T Get<T>(string path) where T : Component => Find(path).GetComponent<T>();

        [Fact]
        public void ShowsMyProfileWithStatsGoldLikesOutfitItemsAndTabs()
        {
            // The like is added before entering the world, so the count of 1 comes from the
            // initial load.
            Nam.LikedBy.Add(Server.User("binh").Id);
            EnterWorld();
            OpenMyProfile();
            string screen = Screen;
            Assert.Contains(Info + "txtLevel \"Lv 5\"", screen);
            Assert.Contains(Info + "txtUserName \"nam\"", screen);
            // The " = " form is how the dump shows an input field's value, not a label's text.
            Assert.Contains(Info + "ipfDes = \"Thích gõ phím nhanh\"", screen);
            // Stats are the sums over the worn items (four parts at 1/1/0 lucky/intelligence/strength).
            Assert.Contains("objSkinPanel/txtLucky \"4\"", screen);
            Assert.Contains("objSkinPanel/txtStrength \"0\"", screen);
            Assert.Contains("objSkinPanel/txtIntelligence \"4\"", screen);
            // The profile writes 3000 with a dot separator, while the HUD writes "3,000".
            Assert.Contains("objGold/txtGold \"3.000\"", screen);
            Assert.Contains("UIProfile/txtNumberLike \"1\"", screen);
            // The outfit: each worn part's picture (item type HEAD = list 1, index 0).
            Assert.Equal("item1-0", Get<Image>("UIProfile/objSkinPanel/previewHead/imgItem").sprite.name);
            // Top items: only legendary and mythical ones that are not body parts, mythical first.
            Assert.Contains("txtTitleItemInventory \"Vật phẩm (2)\"", screen);
            var items = Find(Info + "objInventoryItem/transItemInventory/contentItemInventory").GetComponentsInChildren<ProfileInventoryItem>();
            // The title counts 2 items, but the container holds NUMBERITEMVIEW entries, so only
            // the first two sprites are compared.
            Assert.Equal(ProfileManager.NUMBERITEMVIEW, items.Length);
            Assert.Equal(new[] { "item2-5", "item1-4" }, items.Take(2).Select(i => Get<Image>(UnityPlayer.Player.Path(i.gameObject) + "/img").sprite.name));

            Player.Click("UIProfile/btnAchievement");
            WaitForText("txtTotalAchievement \"Thành tích đạt được (0)\"");
            Assert.Contains("content/ProfileAchievementItem(Clone) \"Chăm chỉ\"", Screen);
            // The achievement tab hides the info panel.
            Assert.False(Find("UIProfile/profileInfo").activeInHierarchy);

            Player.Click("UIProfile/btnActivityHistory");
            // Checked right after the click with no wait, so switching tabs is immediate.
            Assert.True(Find("UIProfile/profileActivityHistory").activeInHierarchy);
            Assert.False(Find("UIProfile/profileAchievement").activeInHierarchy);
        }

        [Fact]
        public void EditsMyDescriptionAndCancelKeepsTheOldText()
        {
            EnterWorld();
            OpenMyProfile();
            // The text can be changed only after Edit.
            Assert.Throws<System.InvalidOperationException>(() => Player.Type("ipfDes", "Xin chào"));

            Player.Click("btnEditDes");
            Player.Type("ipfDes", "Xin chào");
            // Cancel puts back the previous description, not the text typed after Edit.
            Player.Click("btnCancelDes");
            Assert.Contains("ipfDes = \"Thích gõ phím nhanh\"", Screen);

            Player.Click("btnEditDes");
            Player.Type("ipfDes", "Em thích đọc sách");
            Player.Click("btnSaveDes");
            // Saving goes to the server, so the test waits for the server record rather than the
            // screen.
            WaitFor(() => Nam.Description == "Em thích đọc sách", 5, "the description on the server");
            Assert.False(Find(Info + "btnSaveDes").activeInHierarchy);

            Player.Click("btnBack");
            WaitFor(() => !IsLoaded("Profile"), 5, "profile closed");
            // Reopening reloads from the server, which proves the saved text persisted.
            OpenMyProfile();
            Assert.Contains("ipfDes = \"Em thích đọc sách\"", Screen);
        }

        [Fact]
        public void CopiesMyUserId()
        {
            EnterWorld();
            OpenMyProfile();
            // Cleared first so a leftover clipboard value cannot satisfy the assertion.
            GUIUtility.systemCopyBuffer = "";
            Player.Click("btnCopyId");
            Assert.Equal(Nam.Id, GUIUtility.systemCopyBuffer);
        }

        [Fact]
        public void ChangesMyFrameAmongThoseMyLevelUnlocks()
        {
            // At level 26, the frame popup lists five frames.
            Nam.Level = 26;
            EnterWorld();
            OpenMyProfile();
            Assert.False(Find(Info + "btnCancelChangeFrame").activeInHierarchy);
            Player.Click("btnChangeFrame");
            Player.Click("btnChangeFrame");
            var frames = Find(Info + "popup/content").GetComponentsInChildren<ProFileFrameAvatar>();
            Assert.Equal(5, frames.Length);

            // "#3" is the fourth sibling and gives IndexFrame 3, which selects the wing-3 and
            // banner-3 sprites.
            Player.Click("popup/content/ProFileFrameAvatar(Clone)#3");
            Assert.Equal(3, Find("UIProfile/profileInfo").GetComponent<ProfileInfo>().IndexFrame);
            Assert.Equal("wing-3", Get<Image>(Info + "imgWingsAvatar").sprite.name);
            Assert.Equal("banner-3", Get<Image>(Info + "imgBannerAvatar").sprite.name);

            Player.Click("btnCancelChangeFrame");
            Assert.False(Find(Info + "popup").activeInHierarchy);
            Assert.False(Find(Info + "btnCancelChangeFrame").activeInHierarchy);
        }

        [Fact]
        public void ClaimsOnlyTheFirstReachedAchievementLevel()
        {
            // The seeded 4 shows as 5 in the process text, because entering the world adds another
            // login.
            Nam.Stats["logins"] = 4;
            EnterWorld();
            OpenMyProfile();
            Player.Click("UIProfile/btnAchievement");
            WaitForText("content/ProfileAchievementItem(Clone) \"Chăm chỉ\"");
            Player.Click("content/ProfileAchievementItem(Clone)");
            // Waiting for the fifth row (suffix #4) makes sure all level rows are built.
            WaitForText(Rows + "#4/txtName \"Chăm chỉ LV 5\"");
            // Five logins reach levels 1 and 2, but only the first row can be claimed; level 3 (10) is not reached.
            Assert.Contains(Rows + "/txtProcess \"5/1\"", Screen);
            // Reached but not yet claimable levels have no clickable claim button, so Click
            // throws.
            Assert.Throws<System.InvalidOperationException>(() => Player.Click(Rows + "#1/objReward/btnClaim"));
            Assert.Throws<System.InvalidOperationException>(() => Player.Click(Rows + "#2/objReward/btnClaim"));

            Player.Click(Rows + "/objReward/btnClaim");
            // The client's gold goes from 3000 to 3020, which is the level-1 reward of 20.
            WaitFor(() => Config.Instance.Gold == 3020, 5, "gold refreshed");
            Assert.Equal(1, Nam.Claimed["ach-login"]);
            Assert.Equal(3020, Nam.Gold);
            string screen = Screen;
            Assert.Contains("txtTotalAchievement \"Thành tích đạt được (1)\"", screen);
            Assert.DoesNotContain(Rows + "/objReward/btnClaim", screen);
            // After level 1 is claimed, the next row's claim button becomes active.
            Assert.Contains("[button] UIProfile/profileAchievement/" + Rows + "#1/objReward/btnClaim", screen);
        }

        [Fact]
        public void ClickingAnotherPlayersAvatarShowsTheirProfileWithoutEditOrInventory()
        {
            using SecondPlayer binh = OpenBinhsProfile();
            string screen = Screen;
            Assert.Contains(Info + "txtLevel \"Lv 3\"", screen);
            Assert.Contains(Info + "txtId \"" + Server.User("binh").Id + "\"", screen);
            // Another player's profile has no edit, inventory or gold parts, and it does offer the
            // like button.
            Assert.DoesNotContain("btnEditDes", screen);
            Assert.DoesNotContain("objInventoryItem", screen);
            Assert.DoesNotContain("objGold/txtGold", screen);
            Assert.Contains("[button] UIProfile/btnLike", screen);
            // Binh's outfit (head_02, index 1) is shown, not mine.
            Assert.Equal("item1-1", Get<Image>("UIProfile/objSkinPanel/previewHead/imgItem").sprite.name);
        }

        [Fact]
        public void LikesAndUnlikesAnotherPlayer()
        {
            using SecondPlayer binh = OpenBinhsProfile();
            Assert.Contains("UIProfile/txtNumberLike \"0\"", Screen);
            Player.Click("btnLike");
            WaitForText("UIProfile/txtNumberLike \"1\"");
            Assert.Contains(Nam.Id, Server.User("binh").LikedBy);
            Assert.Contains("[button] UIProfile/btnUnLike", Screen);
            Assert.DoesNotContain("UIProfile/btnLike", Screen);

            Player.Click("btnUnLike");
            WaitForText("UIProfile/txtNumberLike \"0\"");
            // Unliking removes nam's id from binh's list, leaving it empty.
            Assert.Empty(Server.User("binh").LikedBy);
            Assert.Contains("[button] UIProfile/btnLike", Screen);
        }

        [Fact]
        public void MyOwnProfileIgnoresLike()
        {
            EnterWorld();
            OpenMyProfile();
            Player.Click("btnUnLike");
            // The short pause gives any reply time to arrive before the test checks that nothing
            // changed.
            Player.Wait(0.3f);
            Assert.Contains("[button] UIProfile/btnUnLike", Screen);
            Assert.Contains("UIProfile/txtNumberLike \"0\"", Screen);
            Assert.Empty(Nam.LikedBy);
        }

        [Fact]
        public void ClosingTheProfileBringsBackTheHud()
        {
            EnterWorld();
            OpenMyProfile();
            // The HUD is hidden while the profile is open.
            Assert.DoesNotContain("UIGlobal/currency/txtGold", Screen);
            Player.Click("btnBack");
            WaitFor(() => !IsLoaded("Profile"), 5, "profile closed");
            Assert.Contains("UIGlobal/currency/txtGold \"3,000\"", Screen);
            Assert.False(Config.Instance.IsUseKeyCode);
        }
    }
}
