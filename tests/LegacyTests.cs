using System.Collections.Generic;
using System.Linq;
using Brirovel.Room;
using Brirovel.UI;
using DraneTia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Host;
using UnityEngine.UI;
using UnityPlayer;
using Xunit;

namespace Game.Tests
{
    // Components that no loaded scene holds, each put into the scene with the player's add.
    public class LegacyTests : GameTest
    {
        private readonly List<string> _logs = new List<string>();

        public LegacyTests()
        {
            Engine.LogHandler = (type, text) =>
            {
                lock (_logs)
                {
                    _logs.Add(text);
                }
            };
        }

        private bool Logged(string text)
        {
            lock (_logs)
            {
                return _logs.Contains(text);
            }
        }

        public override void Dispose()
        {
            Engine.LogHandler = null;
            base.Dispose();
        }

        // The test call asks the server for Alex through the network manager and logs the person it answers with.
        [Fact]
        public void TestCallLogsThePersonTheServerNames()
        {
            Player.Add("TestCallApi");
            WaitFor(() => Logged("count: 1"), 10, "the person logged");
            Assert.True(Logged("name: Alex") && Logged("age: 30"));
            Player.Add("TestCallApi");
            WaitFor(() => Logged("count: 2"), 10, "the second call counted");
            lock (Server.State.Sync)
            {
                Assert.Equal(2, Server.State.Seed.People.Find(p => p.Name == "Alex").Count);
            }
        }

        // Added notes are listed (also one added later, not one whose id is there already), a clicked note and
        // then all notes are marked read and their unread marks go; the icon shows new notes; exit quits.
        [Fact]
        public void ReleaseNotesAreListedAndMarkedRead()
        {
            Player.Add("ReleaseNoteController");
            ReleaseNoteController notes = ReleaseNoteController.Instance;
            notes.AddNote(new ReleaseNoteInfo("n1", "Bản 1.0.1", "Sửa lỗi"));
            notes.AddNote(new ReleaseNoteInfo("n2", "Bản 1.0.2", "Thêm sách"));
            notes.AddNote(new ReleaseNoteInfo("n1", "Bản 1.0.1 (lại)", ""));
            WaitForText("readButton \"Bản 1.0.2\"");
            Assert.Equal(2, Screen.Split('\n').Count(line => line.EndsWith("unreadIcon \"mới\"")));
            Player.Add("ReleaseNoteIcon");
            Assert.Contains("newNotification \"Thông báo mới\"", Screen);
            Assert.DoesNotContain("defaultNotification", Screen);

            Player.Click("NoteInfoItem(Clone)/readButton");
            Player.Wait(0.1f);
            Assert.True(notes.noteList.notes[0].readStatus);
            Assert.False(notes.noteList.notes[1].readStatus);
            Assert.Single(Screen.Split('\n'), line => line.EndsWith("unreadIcon \"mới\""));

            notes.AddNote(new ReleaseNoteInfo("n3", "Bản 1.0.3", ""));
            WaitForText("readButton \"Bản 1.0.3\"", 3);
            Player.Click("readAllButton");
            Player.Wait(0.1f);
            Assert.False(notes.noteList.IsAnyNotesUnread());
            Assert.DoesNotContain("unreadIcon", Screen);

            Player.Add("VersionWindowsProperties");
            Player.Click("exitButton");
            Assert.True(Engine.QuitRequested);
        }

        // The story board loads the story the saved arena key names and waits for players; a key without a story
        // is reported.
        [Fact]
        public void ArenaBoardLoadsTheSavedStory()
        {
            PlayerPrefs.SetInt("ARENA_KEY", 1);
            Player.Add("ArenaSliderUI");
            Assert.Equal("story1", Player.Find("ArenaSliderUI/AllImages").GetComponent<Image>().sprite.name);
            Assert.Equal("story1_0", Player.Find("ArenaSliderUI/ImageStory").GetComponent<Image>().sprite.name);
            Player.Wait(0.1f);
            Assert.Contains("BoardText \"Các bé vui lòng đợi cho đủ người nhé!\"", Screen);

            PlayerPrefs.SetInt("ARENA_KEY", 2);
            Player.Add("ArenaSliderUI");
            Assert.True(Logged("Don't have key for story"));
        }

        // The viewer and language toggles set the room options; the password toggle shows its field and locks the
        // item toggles, and an item toggle switches the reward on with its fields and locks the password toggle.
        [Fact]
        public void CreateRoomTogglesSetTheRoomOptions()
        {
            RoomOptionParam.Instance.ResetRoomOptions();
            Player.Add("CreateRoomUI");
            Player.Click("firstPanelViewerCheckbox");
            Assert.True(RoomOptionParam.Instance.isMasterClientViewer);
            Player.Click("firstPanelLanguageCheckbox");
            Player.Type("firstPanelLanguageSelectionBox", "EN");
            Assert.True(RoomOptionParam.Instance.IsLanguageSelection);
            Assert.Equal(LanguageType.EN, RoomOptionParam.Instance.languageType);

            Player.Click("firstPanelPassCheckbox");
            Assert.Contains("[input] CreateRoomUI/firstPanel/firstPanelPassInputField", Screen);
            Assert.Contains("[toggle-disabled off] CreateRoomUI/requireItemCheckBox", Screen);
            Player.Type("firstPanelPassInputField", "123");
            Player.Click("firstPanelPassCheckbox");
            Assert.DoesNotContain("firstPanelPassInputField", Screen);
            Assert.Equal("", Player.Find("firstPanelPassInputField").GetComponent<TMPro.TMP_InputField>().text);

            Player.Click("requireItemCheckBox");
            Assert.Contains("[toggle on] CreateRoomUI/rewardItemCheckBox", Screen);
            Assert.Contains("[input] CreateRoomUI/playersRewardInput", Screen);
            Assert.Contains("[toggle-disabled off] CreateRoomUI/firstPanel/firstPanelPassCheckbox", Screen);
        }

        // The example's body is pushed the way the variable joystick is held (the player's click presses and lets
        // go in one frame, so the test holds the stick) and no more once it is let go.
        [Fact]
        public void JoystickPushesTheExampleBody()
        {
            var example = Player.Add("JoystickPlayerExample").GetComponent<JoystickPlayerExample>();
            var press = new PointerEventData(EventSystem.current) { position = new Vector2(1f, 0f) };
            example.variableJoystick.OnPointerDown(press);
            Player.Wait(0.2f);
            Vector3 pushed = example.rb.velocity;
            Assert.True(pushed.x > 0f && pushed.z == 0f, "pushed right: " + pushed);
            example.variableJoystick.OnPointerUp(press);
            Player.Frame();
            Vector3 released = example.rb.velocity;
            Player.Wait(0.1f);
            Assert.Equal(released, example.rb.velocity);
        }

        // In the world, touching the dynamic joystick ends a walk the minimap started.
        [Fact]
        public void DynamicJoystickEndsTheMiniMapWalk()
        {
            EnterWorld();
            Player.Add("DynamicJoystick");
            Player.Click("btnMiniMap");
            Player.Click("btnArea");
            Player.Click("areaInMapUi(Clone)/btnItem");
            Assert.Equal(StateMove.NavMesh, Config.Instance.MyPlayer.NavMesh.StateMove);
            Player.Click("DynamicJoystick");
            Assert.Equal(StateMove.Normal, Config.Instance.MyPlayer.NavMesh.StateMove);
        }

        // The chicken starts on its first waypoint, pauses, then walks to the next.
        [Fact]
        public void ChickenWalksToItsNextWaypoint()
        {
            Player.Add("Control_Chicken");
            Transform chicken = Player.Find("Control_Chicken").transform;
            var first = new Vector3(0f, 0f, 1f);
            Assert.Equal(first, chicken.position);
            Player.Wait(1f);
            Assert.Equal(first, chicken.position);
            var next = new Vector3(2f, 0f, 1f);
            WaitFor(() => Vector3.Distance(chicken.position, next) < 0.1f, 5, "the second waypoint");
        }

        // A ball staying in the shooter's trigger is pushed away from the centre, another body is not; the holder
        // keeps a ball on itself.
        [Fact]
        public void BallIsShotOrHeld()
        {
            Player.Add("ShootBall");
            GameObject shooter = Player.Find("ShootBall");
            Rigidbody ball = Player.Find("ShootBall/ball").GetComponent<Rigidbody>();
            var other = new GameObject("crate").AddComponent<BoxCollider>();
            shooter.SendMessage("OnTriggerStay", other);
            Assert.Equal(Vector3.zero, ball.velocity);
            shooter.SendMessage("OnTriggerStay", ball.GetComponent<Collider>());
            Assert.True(ball.velocity.x > 0f, "shot along x: " + ball.velocity);

            Player.Add("HoldBall");
            GameObject holder = Player.Find("HoldBall");
            holder.transform.position = new Vector3(1f, 2f, 3f);
            holder.SendMessage("OnTriggerStay", ball.GetComponent<Collider>());
            Assert.Equal(new Vector3(1f, 2f, 3f), ball.transform.position);
        }

        // Star totals add up in PlayerPrefs and go with the manager.
        [Fact]
        public void StarTotalsAreKeptUntilTheManagerGoes()
        {
            Player.Add("PlayFrebManager");
            PlayFrebManager.SetRateStarTotal(3);
            PlayFrebManager.SetRateStarTotal(2);
            PlayFrebManager.SetCurrentStarTotal(1);
            Assert.Equal(5, PlayerPrefs.GetInt("rateStarTotal"));
            Assert.Equal(1, PlayFrebManager.GetCurrentStarTotal());
            Object.Destroy(Player.Find("PlayFrebManager"));
            Player.Wait(0.1f);
            Assert.False(PlayerPrefs.HasKey("rateStarTotal") || PlayerPrefs.HasKey("currentStarTotal"));
            Assert.Equal(0, PlayFrebManager.GetRateStarTotal());
        }

        // The sound buttons switch the music and the effects off and on, their ticks follow, and a sound control
        // made later starts from the kept settings.
        [Fact]
        public void SoundButtonsSwitchAndKeepTheSound()
        {
            Player.Add("SoundButtonManager");
            var sound = SimpleSingleton<SoundControl>.Instance;
            Player.Click("btnBGSound");
            Player.Click("btnEffectSound");
            Assert.Equal(0f, sound.BG_Sound.volume);
            Assert.Equal(0f, sound.Win_Sound.volume);
            Assert.Equal(0, PlayerPrefs.GetInt("TypingGameSound"));
            Assert.Equal(0, PlayerPrefs.GetInt("TypingGameEffect"));
            Assert.DoesNotContain("CheckMark", Screen);
            Player.Click("btnBGSound");
            Assert.Equal(1f, sound.BG_Sound.volume);
            Assert.Contains("CheckMarkBGSound \"✓\"", Screen);

            Object.Destroy(sound.gameObject);
            Player.Add("SoundControl");
            Player.Wait(0.1f);
            sound = SimpleSingleton<SoundControl>.Instance;
            Assert.Equal(1f, sound.BG_Sound.volume);
            Assert.Equal(0f, sound.Win_Sound.volume);
            Assert.Equal(0f, sound.Applause_Sound.volume);
        }

        // Invited users are listed by name and a delete button takes its row away.
        [Fact]
        public void InviteRowsAreListedAndDeleted()
        {
            Player.Add("InviteListController");
            InviteListController.Instance.AddUser(new InviteInfo("Binh"));
            InviteListController.Instance.AddUser(new InviteInfo("Chi"));
            WaitForText("userName \"Chi\"", 3);
            Player.Click("InviteInfoItem(Clone)/deleteButton");
            WaitFor(() => !Shows("\"Binh\""), 3, "Binh's row gone");
            Assert.Contains("userName \"Chi\"", Screen);
            Assert.Equal("Chi", InviteListController.Instance.inviteList.invites.Single().name);
        }
    }
}
