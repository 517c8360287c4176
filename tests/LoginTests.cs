/*
 * Tests start-up, login, guest and new accounts, entering the world, quitting, logging out and
 * losing the session by driving the Login and world scenes through the on-screen player. Server
 * state is read under Server.State.Sync, and client state is checked through Config.Instance,
 * PlayerPrefs and SyncSocket. After Engine.Quit frames stop, so Until polls the server with sleeps
 * instead of the frame-driven waits. Tests with two clients use SecondPlayer and WaitForOther,
 * which keeps this client's frames running while the other's screen is read.
 */
extern alias server;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.SceneManagement;
using UnityPlayer;
using Xunit;

namespace Game.Tests
{
    // Start-up, account and entering the world, and the session jobs.
    public class LoginTests : GameTest
    {
        /// <summary>
        /// Path prefix of the notice popup instance whose buttons the tests click.
        /// </summary>
        private const string Popup = "NoticePopup(Clone)/";

        /// <summary>
        /// All three must hold, so the login form does not count while the world is loaded or
        /// another Login panel replaces the form.
        /// </summary>
        private bool OnLoginForm() => IsLoaded("Login") && !IsLoaded("MainGame") && Player.Find("Login/btnLogin").activeInHierarchy;

        private void WaitForLoginForm(float seconds = 15) => WaitFor(OnLoginForm, seconds, "the login form");

        private void WaitForCharacterMaker()
        {
            WaitFor(() => Player.Find("Login/loginSelectCharater").activeInHierarchy, 15, "character creation");
            // A short wait after the panel appears, before the test clicks in it.
            Player.Wait(0.2f);
        }

        private bool Online(string userName)
        {
            lock (Server.State.Sync)
            {
                // A user counts as online when the server state returns a connection record for
                // them; read under the lock.
                return Server.State.Online(Server.User(userName)) != null;
            }
        }

        // After a quit no frames run, so the server is polled on its own.
        private static void Until(Func<bool> condition, string what)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                // Fails after ten seconds; each try sleeps 50 ms.
                Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        // Waits for the other player's screen while this one runs its frames (its avatar keeps sending its position).
        private void WaitForOther(SecondPlayer other, string text)
        {
            var clock = Stopwatch.StartNew();
            string screen;
            while (!(screen = other.Screen()).Contains(text))
            {
                Assert.True(clock.Elapsed.TotalSeconds < 15, "second player: timed out waiting for " + text + "\n" + screen);
                // Waiting in frames rather than sleeping keeps this client running while the other
                // screen is polled; fails after fifteen seconds with that screen in the message.
                Player.Wait(0.3f);
            }
        }

        [Fact]
        public void VersionPromptShowsOnlyWhenTheServerIsNewer()
        {
            // With the client and server versions equal, no update prompt shows.
            Player.Wait(0.5f);
            Assert.Contains("txtVersion \"Phiên bản 1.0.0\"", Screen);
            Assert.DoesNotContain("Đã có bản cập nhật", Screen);

            Server.State.Version = "1.0.2";
            SceneManager.LoadScene("Login");
            // A newer server version makes the reloaded Login scene offer the update.
            WaitForText("Đã có bản cập nhật 1.0.2");
            Player.Click(Popup + "btnCancel");
            // Cancelling the update prompt quits the game.
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void LogsInWithPasswordAndShowsTheServersRefusal()
        {
            Player.Type("ipfUserName", "nam");
            // A user name alone leaves the login button disabled.
            Assert.Contains("[button-disabled] Login/objLoginForm/btnLogin", Screen);

            Player.Type("ipfPassword", "wrong");
            Player.Click("btnLogin");
            WaitForText("Tên đăng nhập hoặc mật khẩu không đúng");
            Player.Click(Popup + "btnCancel");
            // After a refusal and closing the popup, the login form is back.
            Assert.True(OnLoginForm());

            LogIn("nam");
            Assert.Equal("Nam", Config.Instance.UserInfo.displayName);
            // A successful login saves the user name in PlayerPrefs.
            Assert.Equal("nam", PlayerPrefs.GetString("login_userName"));
            Assert.Contains("map0/txtPopulation \"0\"", Screen);
        }

        [Fact]
        public void ContinuesAsTheSavedAccountOrChoosesAnother()
        {
            LogIn("binh");
            Player.Click("mapSelection/btnBack");
            // Backing out of map selection shows the continue panel with the saved name.
            WaitForText("continuePanel/userNameSaved \"binh\"");
            Player.Click("btnLoginOtherAcc");
            // Choosing another account hides the saved name.
            Assert.DoesNotContain("userNameSaved", Screen);

            LogIn("chi");
            Player.Click("mapSelection/btnBack");
            WaitForText("continuePanel/userNameSaved \"chi\"");
            Player.Click("btnLoginOldAcc");
            // Continuing logs in as the saved account without typing.
            WaitFor(() => Player.Find("Login/mapSelection").activeInHierarchy, 15, "map selection");
            Assert.Equal("Chi", Config.Instance.UserInfo.displayName);
        }

        [Fact]
        public void QuickLoginMakesOneGuestForTheDevice()
        {
            Player.Click("btnQuickLogin");
            WaitForCharacterMaker();
            server::GameServer.User guest;
            lock (Server.State.Sync)
            {
                // Quick login creates one server user tied to this device's id.
                guest = Server.State.Users.Single(u => u.DeviceId == SystemInfo.deviceUniqueIdentifier);
            }
            Assert.Equal(guest.Id, Config.Instance.UserInfo.id);
            Assert.NotEqual("", PlayerPrefs.GetString(SystemInfo.deviceUniqueIdentifier));
            // The guest id is stored under the device id key, and no login user name is saved.
            Assert.False(PlayerPrefs.HasKey("login_userName"));

            Player.Click("loginSelectCharater/btnQuit");
            WaitForLoginForm();
            Player.Click("btnQuickLogin");
            WaitForCharacterMaker();
            lock (Server.State.Sync)
            {
                // A second quick login reuses the guest: still one user for the device, with the
                // same id.
                Assert.Single(Server.State.Users, u => u.DeviceId == SystemInfo.deviceUniqueIdentifier);
            }
            Assert.Equal(guest.Id, Config.Instance.UserInfo.id);
        }

        [Fact]
        public void CreatesACharacterWithFourPartsAndAFreeName()
        {
            Player.Type("ipfUserName", "moi");
            Player.Type("ipfPassword", "123456");
            Player.Click("btnLogin");
            // A user name the server does not know, with a password, creates the account and opens
            // the character maker.
            WaitForCharacterMaker();
            const string next = "Login/loginSelectCharater/btnGotoSelectMap";
            foreach (string part in new[] { "head1", "upper0", "lower2", "foot3" })
            {
                Player.Click(part + "/btnChangePart");
            }
            Player.Type("ipfName", "Mo");
            Assert.Contains("[button] " + next, Screen);
            Player.Click("foot3/btnChangePart");
            // Clicking the chosen foot again clears it and disables the next button; the third
            // click picks it again.
            Assert.Contains("[button-disabled] " + next, Screen);
            Player.Click("foot3/btnChangePart");

            Player.Click("btnGotoSelectMap");
            // "Mo" is refused with the minimum-length message.
            WaitForText("txtDesInputName \"" + Login.DISPLAYNAME_MIN + "\"");
            Player.Type("ipfName", "nam");
            Player.Click("btnGotoSelectMap");
            // An existing user name is refused as taken.
            WaitForText("txtDesInputName \"" + Login.DISPLAYNAME_EXIST + "\"");
            Player.Type("ipfName", "<b>Moi</b>");
            Player.Click("btnGotoSelectMap");
            WaitFor(() => Player.Find("Login/mapSelection").activeInHierarchy, 10, "map selection");

            server::GameServer.User moi = Server.User("moi");
            // The markup around the name is removed, leaving "Moi".
            Assert.Equal("Moi", moi.DisplayName);
            // Each clicked part index maps to the id one higher: head1 gives head_02, upper0 gives
            // upper_01.
            Assert.Equal("HEAD=head_02 UPPER_BODY=upper_01 LOWER_BODY=lower_03 FOOT=foot_04",
                string.Join(" ", moi.Equipment.OrderBy(e => e.Key).Select(e => e.Key + "=" + e.Value)));
            Assert.Equal("Moi", Config.Instance.UserInfo.displayName);
        }

        [Fact]
        public void EntersTheChosenMapWithItsAvatarAndNpcs()
        {
            EnterWorld("nam", "map1");
            var map = Server.State.Seed.Maps[1];
            Assert.Equal(map.Id, Config.Instance.MapId);
            WaitForText("WorldPlayer(Clone)/nameTag/txtName \"Nam\"");
            Assert.Contains("userInfo/txtLevel \"5\"", Screen);
            Assert.True(Config.Instance.MyPlayer.IsMine);
            // The avatar spawns at the map's Spawn coordinates.
            Assert.Equal(new Vector3(map.Spawn[0], map.Spawn[1], map.Spawn[2]), Config.Instance.MyPlayer.transform.position);

            // NPCSpawn gives the slots to the server's NPCs in the order of their names.
            string[] slots = { "objTypingOnline", "objTypingOffline", "objRankTyping", "objLibrary", "objSailingGame", "objMathBattle" };
            var npcs = map.Npcs.OrderBy(n => n.Name).ToList();
            // Waits until the first slot leaves the origin before comparing any slot.
            WaitFor(() => Player.Find("NPCSpawn/" + slots[0]).transform.localPosition != Vector3.zero, 5, "NPCs placed");
            for (int i = 0; i < slots.Length; i++)
            {
                Assert.Equal(new Vector3((float)npcs[i].Pos[0], (float)npcs[i].Pos[1], (float)npcs[i].Pos[2]), Player.Find("NPCSpawn/" + slots[i]).transform.localPosition);
            }
        }

        [Fact]
        public void QuitSavesThePositionAndClosesTheSockets()
        {
            EnterWorld("nam", "mapRandom");
            string mapId = Config.Instance.MapId;
            // mapRandom chooses one of the server's maps.
            Assert.Contains(mapId, Server.State.Seed.Maps.Select(m => m.Id));
            for (int i = 0; i < 5; i++)
            {
                Player.Key("W");
                Player.Key("D");
            }
            Vector3 walked = Config.Instance.MyPlayer.transform.position;
            // The W and D presses must move the avatar off x = 0 so the saved position can be told
            // apart.
            Assert.NotEqual(0f, walked.x);
            Assert.True(Online("nam") && SyncSocket.IsClientConnected);

            Engine.Quit();
            server::GameServer.User nam = Server.User("nam");
            // Quitting saves this map's position, compared on x and z, and then closes the user
            // socket.
            Until(() => { lock (Server.State.Sync) { return nam.Positions.TryGetValue(mapId, out var p) && p[0] == walked.x && p[2] == walked.z; } }, "the position saved");
            Until(() => !Online("nam"), "the user socket closed");
            Assert.False(SyncSocket.IsClientConnected);
        }

        [Fact]
        public void LogsOutFromSettingBackToLogin()
        {
            EnterWorld();
            Player.Click("UIGlobal/btnSetting");
            WaitFor(() => IsLoaded("Setting"), 5, "Setting");
            Player.Click("Setting/btnLogout");
            WaitForLoginForm();
            // Logging out closes the user and sync sockets and leaves the account name saved.
            Assert.False(Online("nam"));
            Assert.False(SyncSocket.IsClientConnected);
            Assert.Contains("continuePanel/userNameSaved \"nam\"", Screen);

            // Another account can log in after logging out.
            LogIn("binh");
        }

        [Fact]
        public void IsSentBackToLoginWhenTheAccountLogsInElsewhere()
        {
            EnterWorld("nam");
            using var other = new SecondPlayer();
            other.EnterWorld("nam");
            WaitForText("Đã có người khác truy cập vào tài khoản");
            // The second login of the same account drops this client's sync socket and shows the
            // popup.
            Assert.False(SyncSocket.IsClientConnected);
            Player.Click(Popup + "btnCancel");
            WaitForLoginForm();
            // The account stays online on the server through the second client.
            Assert.True(Online("nam"));
        }

        [Fact]
        public void LostConnectionShowsItsPopupAndReturnsToLogin()
        {
            EnterWorld();
            Server.Dispose();
            // Stopping the server first shows the unstable-connection popup; confirming it leads
            // to the lost-connection popup.
            WaitForText("Kết nối mạng không ổn định", 10);
            Player.Click(Popup + "btnConfirm");
            WaitForText("Kết nối mạng bị mất", 10);
            Assert.Equal(0f, Time.timeScale);
            WaitForLoginForm(8);
            // Time is paused at scale 0 while the lost popup shows and restored to 1 back on the
            // login form.
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void LevelChangeIsAnnouncedToOthersOnTheMap()
        {
            EnterWorld("nam");
            using var other = new SecondPlayer();
            other.EnterWorld("binh");
            WaitForOther(other, "nameTag/txtName \"Nam\"");
            lock (Server.State.Sync)
            {
                // Adding ExpNeed(5) experience takes the account from level 5 to level 6.
                Server.State.AddExp(Server.User("nam"), Server.State.ExpNeed(5));
            }
            Player.Click("UIGlobal/btnProfile");
            WaitForText("WorldPlayer(Clone)/nameTag/txtLevel \"6\"");
            // Both this client's own name tag and the other player's view show level 6.
            WaitForOther(other, "nameTag/txtLevel \"6\"");
        }
    }
}
