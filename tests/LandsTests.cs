extern alias server;
using System;
using UnityEngine;
using Xunit;
using ServerUser = server::GameServer.User;

namespace Game.Tests
{
    // Walking into a locked land tells the level or gold it needs, or offers to unlock it with gold.
    public class LandsTests : GameTest
    {
        private T Read<T>(Func<ServerUser, T> read, string userName)
        {
            lock (Server.State.Sync)
            {
                return read(Server.User(userName));
            }
        }

        private void SetGold(string userName, int gold)
        {
            lock (Server.State.Sync)
            {
                Server.User(userName).Gold = gold;
            }
        }

        private static GameObject Find(string path) => UnityPlayer.Player.Find(path);

        private static bool Locked(int land) => Find("LockLandControl/Land" + land + "/txtLandName").activeInHierarchy
            && Find("LockLandControl/Land" + land + "/lockRange").GetComponent<BoxCollider>().enabled;

        // The world is entered, the lands are listed from the server and the own avatar stands in it.
        private void EnterLands(string userName)
        {
            EnterWorld(userName);
            WaitForText("Land1/txtLandName \"VÙNG 1\"");
            WaitFor(() => Config.Instance.MyPlayer != null, 10, "own avatar");
            Player.Wait(0.2f);
        }

        // Enough level and gold: the confirmation shows the price; cancelling costs nothing, accepting unlocks the land
        // on the server (gold goes down) and in the world, which the avatar then walks through; the next login keeps it.
        [Fact]
        public void UnlocksALandWithGoldAndItStaysUnlocked()
        {
            EnterLands("nam");
            Player.Enter("LockLandControl/Land0/lockRange");
            Assert.Contains("ConfirmHandle/goldtx \"500\"", Screen);
            Player.Click("ConfirmHandle/cancelBtn");
            Assert.False(Find("ConfirmHandle").activeSelf);
            Assert.Equal(3000, Read(u => u.Gold, "nam"));

            Player.Key("S");
            Player.Enter("LockLandControl/Land0/lockRange");
            Player.Click("ConfirmHandle/acceptBtn");
            WaitFor(() => !Locked(0), 8, "land 0 unlocked");
            Assert.Equal(2500, Read(u => u.Gold, "nam"));
            Assert.Contains("land-1", Read(u => u.Lands, "nam"));
            Assert.Equal(2500, Config.Instance.Gold);
            Assert.True(Locked(1));
            Assert.DoesNotContain("[trigger] LockLandControl/Land0/lockRange", Screen);
            Player.Key("S");
            Player.Enter("LockLandControl/Land0/lockRange");
            Assert.False(Find("ConfirmHandle").activeSelf);

            using (var again = new SecondPlayer())
            {
                again.EnterWorld("nam");
                again.WaitForText("Land1/txtLandName \"VÙNG 1\"");
                Assert.DoesNotContain("Land0/txtLandName", again.Screen());
            }
        }

        // The level is checked before the gold; the notice goes when the avatar walks away, and nothing is charged.
        [Fact]
        public void TooLowLevelOrTooLittleGoldTellsWhatIsNeeded()
        {
            SetGold("binh", 100);
            EnterLands("binh");
            Player.Enter("LockLandControl/Land1/lockRange");
            Assert.Contains("NotifyHandle/Notify \"VÙNG ĐẤT BỊ KHÓA, BẠN CẦN ĐẠT CẤP 5\"", Screen);
            Player.Key("S");
            Assert.False(Find("NotifyHandle").activeSelf);
            Player.Enter("LockLandControl/Land0/lockRange");
            Assert.Contains("NotifyHandle/Notify \"VÙNG ĐẤT BỊ KHÓA, CẦN 500 VÀNG\"", Screen);
            Assert.False(Find("ConfirmHandle").activeSelf);
            Assert.Equal(100, Read(u => u.Gold, "binh"));
            Assert.True(Locked(0));
        }

        // The server refuses when the gold was spent meanwhile: the land stays locked and can be tried again.
        [Fact]
        public void RefusedUnlockLeavesTheLandLockedAndTouchableAgain()
        {
            EnterLands("binh");
            Player.Enter("LockLandControl/Land0/lockRange");
            SetGold("binh", 100);
            Player.Click("ConfirmHandle/acceptBtn");
            Player.Wait(1f);
            Assert.True(Locked(0));
            Assert.Equal(1500, Config.Instance.Gold);
            Assert.DoesNotContain("land-1", Read(u => u.Lands, "binh"));
            Player.Key("S");
            Player.Enter("LockLandControl/Land0/lockRange");
            Assert.Contains("ConfirmHandle/goldtx \"500\"", Screen);
        }
    }
}
