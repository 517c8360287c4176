using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityPlayer;
using Xunit;

namespace Game.Tests
{
    // Single-player typing practice, the certificate exams, the typing-levels game and the tuning panel.
    public class TypingTests : GameTest
    {
        private TMP_InputField Input => Player.Find("TypingGame/ipfContent").GetComponent<TMP_InputField>();

        public TypingTests()
        {
            TypingConfig.CONTENT_CACHE = string.Empty;
        }

        private bool Active(string path) => Player.Find(path).activeInHierarchy;

        private bool Ready() => IsLoaded("TypingGame") && Active("TypingGame/ipfContent") && Input.interactable
            && Player.Find("TypingGame/btnShoot").GetComponent<Button>().interactable;

        // The world's typing master opens his dialog (Luyện tập / Thi thử / Thi chứng chỉ).
        private void OpenMasterDuong()
        {
            EnterWorld();
            Player.Enter("NPCSpawn/objTypingOffline");
            WaitForText("masterDuongDialog/btnYes \"Luyện tập\"");
        }

        private void StartPractice()
        {
            OpenMasterDuong();
            Player.Click("masterDuongDialog/btnYes");
            WaitFor(() => IsLoaded("TypingGame") && Active("TypingGame/objIntro"), 10, "the practice intro");
            Player.Click("btnReadyOff");
        }

        private void StartCertificate(string button)
        {
            OpenMasterDuong();
            Player.Click("masterDuongDialog/" + button);
            WaitFor(() => IsLoaded("TypingGame") && Active("TypingGame/btnStartCertificate"), 10, "the start button");
            Player.Click("btnStartCertificate");
        }

        // Waits for the balloon to stop, then types its word (or the given text) and shoots with Enter.
        private string Shoot(string text = null)
        {
            WaitFor(() => Ready() && TypingConfig.CONTENT_CACHE != string.Empty, 10, "a balloon to shoot");
            string word = TypingConfig.CONTENT_CACHE;
            Player.Type("ipfContent", text ?? word);
            Player.Key("Return");
            return word;
        }

        private void WaitForResult() => WaitFor(() => Active("TypingGame/resultPanelOffline"), 15, "the result panel");

        // The level the server recorded (0) comes from the local data, word by word; a passed level shows its
        // result, with no balloon brought in after the last, the WPM and the server's exp and gold, records the
        // next level, and Continue plays it.
        [Fact]
        public void PracticeLevelIsPlayedWordByWordAndPassesToTheNext()
        {
            StartPractice();
            int gold = Server.User("nam").Gold;
            string[] words = { "a", "ă", "â", "b", "c" };
            foreach (string word in words)
            {
                Assert.Equal(word, Shoot());
                Assert.False(Active("TypingGame/resultPanelOffline"), "the level goes on after " + word);
            }
            WaitForResult();
            WaitForText("txtNumberCorrect \"5/5\"");
            string screen = Screen;
            Assert.Contains("txtExpBonus \"+ 20\"", screen);
            Assert.Contains("txtGoldBonus \"+ 10\"", screen);
            Assert.Contains("btnContinue \"Chơi tiếp\"", screen);
            Assert.True(Active("resultPanelOffline/objCongratulations"));
            Assert.True(Active("resultPanelOffline/listImgStar3"), "all words right: the top star");
            int wpm = int.Parse(Player.Find("resultPanelOffline/txtWpm").GetComponent<TMP_Text>().text.Split(' ')[0]);
            Assert.InRange(wpm, 1, 10000);
            Assert.Equal(1, Server.User("nam").TypingLevel);
            Assert.Equal(gold + 10, Server.User("nam").Gold);

            Player.Wait(2);
            Assert.DoesNotContain("TypingBalloon", Screen);
            Player.Click("btnContinue");
            WaitFor(Ready, 10, "level 1");
            Assert.Equal("d", TypingConfig.CONTENT_CACHE);
            Assert.Contains("txtReward \"0/5\"", Screen);
        }

        // From level 90 the words come from the server's exam; balloons let go count as missed, too few right
        // fails with the words still needed, no gold and the level kept, and Continue replays the same exam.
        [Fact]
        public void ServerExamFailedByMissedBalloonsIsPlayedAgain()
        {
            var typing = Server.State.Seed.Typing;
            typing.ExamWords = 3;
            typing.ExamPass = 2;
            typing.ExamWordTime = 1;
            Server.User("nam").TypingLevel = 90;
            StartPractice();
            string first = Shoot();
            Assert.Contains(first, typing.Words["VN"]);
            WaitForResult();
            WaitForText("txtNumberCorrect \"1/3\"");
            string screen = Screen;
            Assert.Contains("txtTittle \"CÒN THIẾU 1 TỪ CỐ LÊN\"", screen);
            Assert.Contains("txtGoldBonus \"+ 0\"", screen);
            Assert.Contains("txtExpBonus \"+ 5\"", screen);
            Assert.Contains("btnContinue \"Chơi lại\"", screen);
            Assert.True(Active("resultPanelOffline/listImgStar0"), "one word of three: the lowest star");
            Assert.Equal(90, Server.User("nam").TypingLevel);

            Player.Click("btnContinue");
            WaitFor(Ready, 10, "the exam again");
            Assert.Equal(first, TypingConfig.CONTENT_CACHE);
        }

        // The practice exam decrypts the server's questions; double spaces are taken out as typed; a second Enter
        // while the arrow flies shoots nothing; the answers go encrypted as typed when the time is up (the
        // unfinished last word is dropped) and the server's accuracy, WPM and exp show with a rank. With no answer
        // the result is zero and nothing is sent.
        [Fact]
        public void CertificatePracticeSendsTheAnswersAndNoAnswerGivesZero()
        {
            Server.State.Seed.Typing.CertificateTime = 3;
            StartCertificate("btnCertificatePractice");
            WaitForText("gameTitle \"Thi thử chứng chỉ\"");
            Assert.Equal("Học thầy không tày học bạn", Shoot("Học  thầy không"));
            Player.Key("Return");
            WaitFor(Ready, 5, "the second question");
            Assert.Equal("Có công mài sắt có ngày nên kim", TypingConfig.CONTENT_CACHE);
            Player.Type("ipfContent", "Có  công mài");
            Assert.Equal("Có công mài", Input.text);
            int exp = Server.User("nam").Events.FindAll(e => e.Kind == "exp").Count;
            WaitFor(() => Active("TypingGame/resultCertificate"), 10, "the certificate result");
            // 14 letters of the first saying and 7 of "Có công" out of 120: 17 %, (21 / 5) words in 3 s: 84.
            string screen = Screen;
            Assert.Contains("txtAccuracy \"<b>17%</b>\"", screen);
            Assert.Contains("txtWpm \"<b>84</b> <i>từ/phút</i>\"", screen);
            Assert.Contains("tmpExpBonus \"+ 8\"", screen);
            Assert.Contains("tmpGoldBonus \"+ 0\"", screen);
            Assert.Contains("txtTitle \"KẾT QUẢ THI\"", screen);
            Assert.True(Active("resultCertificate/iconRanks6"));
            Assert.Equal(exp + 1, Server.User("nam").Events.FindAll(e => e.Kind == "exp").Count);

            Player.Click("resultCertificate/btnBack");
            WaitFor(() => IsLoaded("MainGame") && !IsLoaded("TypingGame"), 15, "the world");
            Player.Enter("NPCSpawn/objTypingOffline");
            WaitForText("masterDuongDialog/btnCertificatePractice \"Thi thử\"");
            Player.Click("masterDuongDialog/btnCertificatePractice");
            WaitFor(() => IsLoaded("TypingGame") && Active("TypingGame/btnStartCertificate"), 10, "the start button");
            Player.Click("btnStartCertificate");
            WaitFor(() => Active("TypingGame/resultCertificate"), 10, "the zero result");
            Assert.Contains("txtAccuracy \"<b>0%</b>\"", Screen);
            Assert.Contains("txtWpm \"<b>0</b> <i>từ/phút</i>\"", Screen);
            Player.Wait(0.3f);
            Assert.Equal(exp + 1, Server.User("nam").Events.FindAll(e => e.Kind == "exp").Count);
        }

        // Inside the server's window the exam is taken for gold.
        [Fact]
        public void CertificateExamInsideTheWindowPaysGold()
        {
            Server.State.Seed.Typing.CertificateTime = 2;
            int gold = Server.User("nam").Gold;
            StartCertificate("btnCertificateCompetition");
            WaitForText("gameTitle \"Thi chứng chỉ\"");
            Shoot();
            WaitFor(() => Active("TypingGame/resultCertificate"), 10, "the certificate result");
            // 26 of 120 letters: 21 %; gold 50 * 21 %.
            Assert.Contains("txtAccuracy \"<b>21%</b>\"", Screen);
            Assert.Contains("tmpGoldBonus \"+ 10\"", Screen);
            Assert.Equal(gold + 10, Server.User("nam").Gold);
        }

        // An exam sent after the window closed gets the server's refusal; a dialog opened inside the window
        // refuses the exam once it is over, and hides its button.
        [Fact]
        public void CertificateExamOutsideTheWindowIsRefused()
        {
            const string refusal = "Ngoài thời gian cho phép thi chứng chỉ, vui lòng chọn chế độ chơi khác";
            Server.State.Seed.Typing.CertificateTime = 2;
            StartCertificate("btnCertificateCompetition");
            Shoot();
            Server.State.ExamEnd = DateTime.UtcNow.AddSeconds(-1);
            WaitForText(refusal);
            Assert.False(Active("TypingGame/resultCertificate"));

            Player.Click("NoticePopup(Clone)/btnCancel");
            Player.Click("TypingGame/btnBack");
            Player.Click("btnConfirmPopup");
            WaitFor(() => IsLoaded("MainGame") && !IsLoaded("TypingGame"), 15, "the world");
            Player.Enter("NPCSpawn/objTypingOffline");
            WaitForText("masterDuongDialog/btnYes \"Luyện tập\"");
            Assert.False(Active("masterDuongDialog/btnCertificateCompetition"), "the button is hidden outside the window");
            Player.Key("S");
            WaitFor(() => !IsLoaded("RoomUI"), 5, "the dialog closed");

            DateTime end = Server.State.ExamEnd = DateTime.UtcNow.AddSeconds(3);
            Player.Enter("NPCSpawn/objTypingOffline");
            WaitForText("masterDuongDialog/btnCertificateCompetition \"Thi chứng chỉ\"");
            Player.RunUntil(() => DateTime.UtcNow > end, 5);
            Player.Click("masterDuongDialog/btnCertificateCompetition");
            WaitForText(refusal);
            Assert.False(Active("masterDuongDialog/btnCertificateCompetition"));
            Assert.False(IsLoaded("TypingGame"));
        }

        // Back pauses the timer behind the confirmation; Replay restarts the level and waits before it can be
        // pressed again; confirming leaves for the world.
        [Fact]
        public void BackPausesReplayRestartsAndConfirmLeaves()
        {
            StartPractice();
            WaitFor(Ready, 10, "the first balloon");
            TMP_Text time = Player.Find("TypingGame/timer/txtTime").GetComponent<TMP_Text>();
            Player.Wait(1.1f);
            Player.Click("TypingGame/btnBack");
            string paused = time.text;
            Assert.True(Active("TypingGame/confirmPopup"));
            Player.Wait(1.2f);
            Assert.Equal(paused, time.text);
            Player.Click("btnCancelPopup");
            Assert.False(Active("TypingGame/confirmPopup"));

            Player.Click("btnReplay");
            Assert.Throws<InvalidOperationException>(() => Player.Click("btnReplay"));
            WaitFor(Ready, 10, "the level again");
            Assert.Equal("a", TypingConfig.CONTENT_CACHE);
            Assert.Equal("00:10", time.text);
            WaitFor(() => Player.Find("TypingGame/btnReplay").GetComponent<Button>().interactable, 3, "replay again");

            Player.Click("TypingGame/btnBack");
            Player.Click("btnConfirmPopup");
            WaitFor(() => IsLoaded("MainGame") && IsLoaded("UIGlobal") && !IsLoaded("TypingGame"), 15, "the world");
        }

        // The keyboard collapses and expands, the finger hints hide and show, a pressed key lights up with the
        // finger for the next key (Enter); pasting into the answer is undone while typing goes in.
        [Fact]
        public void KeyboardAndHintsShowAndHideAndPastingIsBlocked()
        {
            StartPractice();
            WaitFor(Ready, 10, "the first balloon");
            Transform board = Player.Find("objKeyboard/keyboard").transform;
            Player.Click("btnCollapseKeyBoard");
            Player.Wait(0.5f);
            Assert.Equal(0f, board.localScale.x);
            Assert.True(Active("objKeyboard/btnExpandKeyboard"));
            Assert.False(Active("objKeyboard/btnCollapseKeyBoard"));
            Player.Click("btnExpandKeyboard");
            Player.Wait(0.5f);
            Assert.Equal(1f, board.localScale.x);

            Transform hands = Player.Find("suggestionKeyboard/content/hands").transform;
            Player.Click("suggestionKeyboard/m_offButton");
            Player.Wait(0.6f);
            Assert.Equal(0f, hands.localScale.x);
            Assert.True(Active("suggestionKeyboard/m_onButton"));
            Player.Click("suggestionKeyboard/m_onButton");
            Player.Wait(0.6f);
            Assert.Equal(0.75f, hands.localScale.x, 3);

            Player.Key("Q");
            Assert.True(Active("keyboard/q/m_wrongColor"));
            Assert.True(Active("keyboard/Return/m_correctColor"));
            Assert.True(Active("hands/rightLittle/m_suggestSymbol"));
            Assert.False(Active("hands/leftLittle/m_suggestSymbol"));

            Player.Type("ipfContent", "a");
            Player.Paste("ipfContent", "bcd");
            Assert.Equal("a", Input.text);
            Player.Type("ipfContent", "ab");
            Assert.Equal("ab", Input.text);
        }

        // The typing-levels game put in with add: only the first level is open; its words are typed against the
        // timer (a wrong word is not counted), the passed level shows its reward and Continue goes on to level 2.
        [Fact]
        public void TypingLevelsGameChoosesPlaysAndGoesOn()
        {
            Player.Add("GameController");
            Player.Click("ReadyPanel/btnPlay");
            WaitFor(() => !Player.Find("ChoosingLevelPanel/level2").GetComponent<Button>().interactable, 2, "level 2 locked");
            Player.Click("ChoosingLevelPanel/level1");
            WaitForText("LevelText \"Level: 1\"");
            Button confirm = Player.Find("GamePanelController/buttonConfirm").GetComponent<Button>();
            for (int i = 0; i < 5; i++)
            {
                WaitFor(() => confirm.interactable, 5, "word " + (i + 1));
                if (i == 0)
                {
                    Player.Type("wordInput", "zzz");
                    Player.Key("Return");
                    Player.Wait(1.5f);
                    Assert.Contains("ScoreText \"Số từ đúng:0/5\"", Screen);
                    continue;
                }
                Player.Type("wordInput", Player.Find("balloonPrefab(Clone)/balloonText").GetComponent<Text>().text);
                Player.Key("Return");
                WaitForText("ScoreText \"Số từ đúng:" + i + "/5\"", 3);
            }
            WaitForText("StatusLabel \"Chúc mừng con\"", 5);
            Assert.Contains("ScoreLabel \"Thưởng: 10\"", Screen);
            Player.Click("ResultLevelPanelController/LevelButton");
            WaitForText("LevelText \"Level: 2\"");
            Assert.Equal(2, PlayerPrefs.GetInt(ConstTyping.KeyPref));
        }

        // The tuning form opens with the auto button, and OK takes its values into TypingConfig.
        [Fact]
        public void TuningPanelValuesGoIntoTypingConfig()
        {
            Player.Add("TypingAuto");
            Assert.False(Active("TypingAuto/autoPopup"));
            Player.Click("btnAuto");
            Player.Type("ipfRandomStart", "4");
            Player.Type("ipfRandomEnd", "7");
            Player.Type("ipfPredicate", "bot");
            Player.Type("ipfShotPercent", "80");
            Player.Click("btnOk");
            Assert.False(Active("TypingAuto/autoPopup"));
            Assert.Equal((4, 7, "bot", 80), (TypingConfig.TIME_START, TypingConfig.TIME_END, TypingConfig.PRE_NAME, TypingConfig.SHOT_PERCENT));
        }
    }
}
