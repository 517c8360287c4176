/*
 * UI-level tests drive the running game through Player input and then check two things: the
 * rendered Screen text, and live singletons such as Config, LobbyRoomManager, RoomData and
 * SoundManager, along with the Server's per-user records. Each test starts with EnterWorld and
 * then alternates actions with WaitFor or WaitForText polls, because scene loads, relay updates
 * and movement land some frames later. Press is the shared key helper. Every test closes the scene
 * or panel it opened before it ends.
 */
using System;
using DraneTia;
using UnityEngine;
using UnityPlayer;
using Xunit;

namespace Game.Tests
{
    // Walking in the world with other players, the minimap, NPC dialogs, the HUD shortcuts and the settings.
    public class WorldTests : GameTest
    {
        /// <summary>
        /// Evaluated on every access, so it always reads the current local avatar from Config
        /// instead of a cached reference.
        /// </summary>
        private static WorldPlayer Me => Config.Instance.MyPlayer;

        /// <summary>
        /// Sends the key the given number of times, then waits once for 0.1 seconds. For example,
        /// Press("W", 10) queues ten W taps before the pause, so position checks afterwards follow
        /// a short settle time.
        /// </summary>
        private void Press(string key, int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                Player.Key(key);
            }
            Player.Wait(0.1f);
        }

        // The other player's avatar appears hidden while farther than MAX_DISTANCE, shows once near, follows their
        // movement through the UDP relay and goes when they leave.
        [Fact]
        public void SeesAnotherPlayerMoveAndLeave()
        {
            EnterWorld();
            // Seeds the second user's saved position on map-city before they join, so their avatar
            // spawns at z = 12.5, far enough away that its name tag stays hidden.
            Server.User("binh").Positions["map-city"] = new[] { 0f, 0.5f, 12.5f };
            // Disposing the second player at the end of the using block is what makes them leave,
            // and the checks after the block rely on that.
            using (var other = new SecondPlayer())
            {
                other.EnterWorld("binh");
                WaitFor(() => LobbyRoomManager.Instance.GetPlayer("Binh") != null, 15, "Binh's avatar");
                Transform binh = LobbyRoomManager.Instance.GetPlayer("Binh").transform;
                // Gives the relay time to deliver the spawn position before z is compared to two
                // decimals.
                Player.Wait(1.2f);
                Assert.Equal(12.5f, binh.position.z, 2);
                Assert.DoesNotContain("txtName \"Binh\"", Screen);
                Assert.Single(Screen.Split('\n'), line => line.StartsWith("[avatar]"));
                // Ten forward steps bring the local avatar close enough for the name tag to appear
                // within the 3-second poll.
                Press("W", 10);
                WaitForText("nameTag/txtName \"Binh\"", 3);
                // The baseline x is taken only after the tag shows, so the later check measures
                // the remote D presses alone.
                float startX = binh.position.x;
                other.Run("key D");
                other.Run("key D");
                other.Run("key D");
                // Requires more than 0.1 units of rightward drift; z is checked again to confirm
                // the move was purely sideways.
                WaitFor(() => binh.position.x > startX + 0.1f, 5, "Binh moving right");
                Assert.Equal(12.5f, binh.position.z, 2);
            }
            // After disposal, the lobby manager must drop the avatar within 10 seconds, and its
            // name must be gone from the screen.
            WaitFor(() => LobbyRoomManager.Instance.GetPlayer("Binh") == null, 10, "Binh leaving");
            Assert.DoesNotContain("\"Binh\"", Screen);
        }

        // Keys move the own avatar, but not while a UI scene (Setting) is open.
        [Fact]
        public void MovementIsLockedWhileSettingIsOpen()
        {
            EnterWorld();
            // Vector3 is a struct, so start keeps the old position while the avatar moves.
            Vector3 start = Me.transform.position;
            Press("W", 3);
            Assert.True(Me.transform.position.z > start.z + 0.05f, "W walks forward");
            Player.Click("btnSetting");
            WaitFor(() => IsLoaded("Setting"), 5, "Setting");
            Vector3 locked = Me.transform.position;
            Press("W", 3);
            Press("D", 3);
            // Exact equality: not even a small drift is allowed while Setting is loaded.
            Assert.Equal(locked, Me.transform.position);
            Player.Click("Setting/btnBack");
            WaitFor(() => !IsLoaded("Setting"), 5, "Setting closed");
            // Measured from the locked position, so any step taken after closing proves input is
            // live again.
            Press("D", 3);
            Assert.True(Me.transform.position.x > locked.x + 0.05f, "D walks right once Setting is closed");
        }

        // The minimap opens and zooms with the wheel; picking an area walks the avatar there, where it stops;
        // picking an NPC sets it as the target and walks toward it.
        [Fact]
        public void MiniMapZoomsAndWalksToAnAreaOrNpc()
        {
            EnterWorld();
            Player.Click("btnMiniMap");
            Assert.True(Player.Find("miniMap/exitButton").activeInHierarchy);
            // Two wheel-down notches read as slider 0.5 and one wheel-up gives 0.25, so each notch
            // moves the zoom by 0.25.
            Player.Scroll(-1);
            Player.Scroll(-1);
            Assert.Contains("miniMapZoomed/slider = 0.5", Screen);
            Player.Scroll(1);
            Assert.Contains("miniMapZoomed/slider = 0.25", Screen);

            Player.Click("btnArea");
            Assert.Contains("\"Quảng trường\"", Screen);
            // Picking the first area entry starts a NavMesh walk at once; StateMove goes back to
            // Normal on arrival.
            Player.Click("areaInMapUi(Clone)/btnItem");
            Assert.Equal(StateMove.NavMesh, Me.NavMesh.StateMove);
            var goal = new Vector3(0f, 0.5f, 6f);
            WaitFor(() => Me.NavMesh.StateMove == StateMove.Normal, 6, "arrival");
            Vector3 arrived = Me.transform.position;
            // Arrival within 0.55 units of (0, 0.5, 6) counts as reaching the area, and an
            // identical position 0.3 seconds later shows the avatar stopped rather than drifting
            // on.
            Assert.True(Vector3.Distance(arrived, goal) <= 0.55f, "stopped at the area: " + arrived);
            Player.Wait(0.3f);
            Assert.Equal(arrived, Me.transform.position);

            Player.Click("npcInMapUI(Clone)#3/btnItem");
            Assert.Equal("map-city-npc4", Me.IdNpcTarget);
            // The distance to (4, 0, 15) must shrink by more than 0.5 in half a second, showing
            // the walk toward the NPC has begun.
            float before = Vector3.Distance(Me.transform.position, new Vector3(4f, 0f, 15f));
            Player.Wait(0.5f);
            Assert.True(Vector3.Distance(Me.transform.position, new Vector3(4f, 0f, 15f)) < before - 0.5f, "walking to the library");
            // A manual key press ends the NavMesh walk and hands control back to normal movement.
            Press("S");
            Assert.Equal(StateMove.Normal, Me.NavMesh.StateMove);

            Player.Click("miniMap/exitButton");
            Assert.False(Player.Find("miniMap/miniMapZoomed").activeInHierarchy);
        }

        // Each NPC's trigger opens RoomUI with its own dialog and counts the visit on the server; a step away closes it.
        [Fact]
        public void WalkingIntoAnNpcOpensItsDialogAndCountsTheVisit()
        {
            EnterWorld();
            Player.Enter("NPCSpawn/objLibrary");
            WaitFor(() => IsLoaded("RoomUI"), 5, "RoomUI");
            WaitForText("RoomUI/dialog/btnYes \"Có\"");
            Assert.Contains("txtNPCName \"Cô Lan\"", Screen);
            // This NPC sets no game type, unlike the typing and math NPCs in the loop below.
            Assert.Equal(Brirovel.Room.GameType.None, RoomData.Instance.GameType);
            WaitFor(() => Server.User("nam").VisitedNpcs.Contains("map-city-npc4"), 5, "visit counted");
            // Quest progress slot 3 counts NPC visits: 1 after this NPC, and 1 + 4 = 5 after the
            // four NPCs in the loop.
            Assert.Equal(1, Server.User("nam").QuestProgress[3]);

            Press("W");
            WaitFor(() => !IsLoaded("RoomUI"), 5, "RoomUI closed");

            // Each tuple names the spawn object, a screen line its dialog must show, and the
            // GameType RoomData must then hold; the offline typing NPC shows its dialog under
            // masterDuongDialog instead of RoomUI.
            foreach ((string npc, string shown, Brirovel.Room.GameType type) in new[]
            {
                ("objRankTyping", "RoomUI/dialog/btnYes \"Xem\"", Brirovel.Room.GameType.None),
                ("objTypingOffline", "masterDuongDialog/btnYes \"Luyện tập\"", Brirovel.Room.GameType.TypingGame),
                ("objTypingOnline", "RoomUI/dialog/btnYes \"Có\"", Brirovel.Room.GameType.TypingGame),
                ("objMathBattle", "RoomUI/dialog/btnYes \"Có\"", Brirovel.Room.GameType.MathBattleGame),
            })
            {
                Player.Enter("NPCSpawn/" + npc);
                WaitForText(shown);
                Assert.Equal(type, RoomData.Instance.GameType);
                Press("S");
                WaitFor(() => !IsLoaded("RoomUI"), 5, "RoomUI closed after " + npc);
            }
            WaitFor(() => Server.User("nam").QuestProgress[3] == 5, 5, "five visits");

            // A second visit to the same NPC must leave the count at 5; the 0.3-second wait gives
            // any late server update time to show before the check.
            Player.Enter("NPCSpawn/objLibrary");
            WaitForText("RoomUI/dialog/btnNo \"Không\"");
            Player.Click("RoomUI/dialog/btnNo");
            WaitFor(() => !IsLoaded("RoomUI"), 5, "RoomUI closed by Không");
            Player.Wait(0.3f);
            Assert.Equal(5, Server.User("nam").QuestProgress[3]);
        }

        // Each HUD shortcut closes the NPC dialog and opens its own scene; Escape opens Setting.
        [Fact]
        public void HudShortcutsOpenTheirScenes()
        {
            EnterWorld();
            foreach ((string button, string scene) in new[]
            {
                ("btnQuest", "Quest"), ("btnChat", "Chat"), ("btnFriend", "Friend"), ("btnSetting", "Setting"),
                ("btnProfile", "Profile"), ("btnInventory", "Inventory"), ("btnShop", "Shop"),
            })
            {
                // The NPC dialog is opened at the start of each round, so every shortcut is also
                // checked for closing RoomUI.
                Player.Enter("NPCSpawn/objLibrary");
                WaitFor(() => IsLoaded("RoomUI"), 5, "RoomUI");
                Player.Click("UIGlobal/" + button);
                WaitFor(() => IsLoaded(scene) && !IsLoaded("RoomUI"), 5, scene + " from " + button);
                // As each scene's own close does: the scene goes and the whole HUD shows again.
                SceneBase.Instance.RemoveScene(scene);
                UIGlobal.Instance.ShowUIAll();
                WaitFor(() => !IsLoaded(scene), 5, scene + " closed");
            }
            Config.Instance.SetNotUseKeyCode();
            Press("Escape");
            WaitFor(() => IsLoaded("Setting"), 5, "Setting from Escape");
            Player.Click("Setting/btnExit");
            WaitFor(() => !IsLoaded("Setting"), 5, "Setting closed");
        }

        // The music volume slider is kept in PlayerPrefs, handed to the background sound and shown when Setting opens again.
        [Fact]
        public void MusicVolumeIsKeptAndHandedToTheSound()
        {
            EnterWorld();
            Player.Click("btnSetting");
            WaitFor(() => IsLoaded("Setting"), 5, "Setting");
            Assert.False(Player.Find("Setting/soundPanel").activeInHierarchy);
            Player.Click("Setting/btnSoundSetting");
            // Typing sets the slider value, which must land both under the OPTION_BG PlayerPrefs
            // key and on the SoundManager's first AudioSource.
            Player.Type("Setting/soundPanel/sliderVolume", "0.3");
            Assert.Equal(0.3f, PlayerPrefs.GetFloat("OPTION_BG"), 3);
            Assert.Equal(0.3f, SoundManager.Instance.GetComponents<AudioSource>()[0].volume, 3);
            Assert.True(Player.Find("soundPanel/imgBgOn").activeInHierarchy);
            // Zero volume must switch the icon from imgBgOn to imgBgOff.
            Player.Type("Setting/soundPanel/sliderVolume", "0");
            Assert.Equal(0f, SoundManager.Instance.GetComponents<AudioSource>()[0].volume);
            Assert.True(Player.Find("soundPanel/imgBgOff").activeInHierarchy);
            Assert.False(Player.Find("soundPanel/imgBgOn").activeInHierarchy);
            // 0.6 is left in place when the panel closes, so reopening Setting must show the
            // stored 0.6.
            Player.Type("Setting/soundPanel/sliderVolume", "0.6");
            Player.Click("Setting/soundPanel/btnCloseSoundPanel");
            Player.Click("Setting/btnBack");
            WaitFor(() => !IsLoaded("Setting"), 5, "Setting closed");
            Player.Click("btnSetting");
            WaitFor(() => IsLoaded("Setting"), 5, "Setting");
            Player.Click("Setting/btnSoundSetting");
            Assert.Contains("sliderVolume = 0.6", Screen);
            Player.Click("Setting/btnBack");
            WaitFor(() => !IsLoaded("Setting"), 5, "Setting closed");
        }

        // Setting's reset puts the avatar back on the map's default position and closes Setting.
        [Fact]
        public void ResetsToTheDefaultPosition()
        {
            EnterWorld();
            Press("D", 4);
            // Four right steps move the avatar off the default, so the later equality proves a
            // reset actually happened.
            Assert.NotEqual(Config.DefaultPosition, Me.transform.position);
            Player.Click("btnSetting");
            WaitFor(() => IsLoaded("Setting"), 5, "Setting");
            Player.Click("Setting/btnChangePosition");
            WaitFor(() => !IsLoaded("Setting"), 5, "Setting closed");
            // Unity's Vector3 == tolerates tiny float differences, and the reset must land within
            // 2 seconds of Setting closing.
            WaitFor(() => Me.transform.position == Config.DefaultPosition, 2, "default position");
            // The third-person controller must still be active, and walking on from the default
            // confirms that input works after the reset.
            Assert.True(Me.VThirdPersonController.gameObject.activeSelf);
            Press("D", 3);
            Assert.True(Me.transform.position.x > Config.DefaultPosition.x, "walks on from there");
        }
    }
}
