/*
 * Shows the end-of-level result each time the panel is enabled. It compares GameController's score
 * with the pass threshold loaded by ReadDataFormJson, then shows the win or lose characters and
 * labels; on a pass it also advances the stored level. A 60-second countdown then runs on the
 * level button. When it reaches zero, the code invokes that button's click handler, so the replay
 * starts without a press.
 */
using Doozy.Engine.UI;
using DraneTia;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResultLevelPanelController : MonoBehaviour
{
    /// <summary>
    /// The Result panel stats
    /// </summary>
    public Text TimeResult;
    public GameObject TimeRe;
    public GameObject WinCha;
    public GameObject LoseCha;
    public Text ScoreLabel;
    public Button LevelButton;
    public Button LeaderboardButton;
    public Button HomeButton;
    public Text StatusLabel;
    /// <summary>
    /// Seconds left before the level button fires by itself; reset to 60 each time the panel is
    /// enabled.
    /// </summary>
    private float TimeCountDown = 60;
    public bool timerIsRunning;
    DateTime endDate = DateTime.MinValue;
    private bool passLevel;
    void Awake()
    {
        this.timerIsRunning = true;
    }
    void OnEnable()
    {
        TimeCountDown = 60;
        timerIsRunning = true;
        HomeButton.GetComponentInChildren<Text>().text = "Chọn level";
        // Listeners are cleared first because OnEnable runs on every show and would otherwise
        // stack duplicate handlers.
        HomeButton.onClick.RemoveAllListeners();
        LevelButton.onClick.RemoveAllListeners();
        HomeButton.onClick.AddListener(() =>
        {
            GameUIController.Instance.ClearUIGame();
            GameController.Instance.ResetGame();
            GameUIController.Instance.ChoosingLevelPanel.SetActive(true);
            GameController.SetGameState(GameState.Init);
        });
        if (GameController.Score < ReadDataFormJson.passQuestion)
        {
            passLevel = false;
            ScoreLabel.gameObject.SetActive(passLevel);
            // With a pass threshold of 8 and a score of 5, the status reports 3 words still
            // missing.
            StatusLabel.text = $"Còn thiếu {ReadDataFormJson.passQuestion - GameController.Score} từ nữa.Cố lên!";
            LevelButton.onClick.AddListener(() =>
            {
                GameUIController.Instance.ClearUIGame();
                GameUIController.Instance.GamePanel.SetActive(true);
                GamePanelController.Instance.OnReplayGame();
            });
            TimeRe.SetActive(false);
            LoseCha.SetActive(true);
            WinCha.SetActive(false);
        }
        else
        {
            StatusLabel.text = "Chúc mừng con";
            passLevel = true;
            ScoreLabel.gameObject.SetActive(passLevel);
            ScoreLabel.text = $"Thưởng: {ReadDataFormJson.rewardQuestion}";

            // With reward 3 and total time 120, the value is 3,000,000 + 880 = 3,000,880, so the
            // reward dominates and less time ranks higher. The value is only logged here.
            var timetotal = 1000.0f - GamePanelController.Instance.TimeTotal;
            var score = (int)(ReadDataFormJson.rewardQuestion * 1000000 + timetotal);

            Debug.Log("post highscore: " + timetotal + " : " + score);
            // The level counter is advanced as soon as the result shows, before either button is
            // pressed.
            GameController.SetLevelGame(GameController.levelGame + 1);
            LevelButton.onClick.AddListener(() =>
            {
                GameUIController.Instance.ClearUIGame();
                GameUIController.Instance.GamePanel.SetActive(true);
                GamePanelController.Instance.OnReplayGame();
            });
            TimeResult.text = $"Tổng thời gian: {GamePanelController.Instance.TimeTotal}";
            TimeRe.SetActive(true);
            WinCha.SetActive(true);
            LoseCha.SetActive(false);
        }
    }
    void Update()
    {
        TimeCountDownResult();
    }
    void TimeCountDownResult()
    {
        if (timerIsRunning)
        {
            if (TimeCountDown > 0)
            {
                TimeCountDown -= Time.deltaTime;
                if (passLevel)
                    DisplayTime("Chơi tiếp", TimeCountDown);
                else
                    DisplayTime("Chơi lại", TimeCountDown);
            }
            else
            {
                Debug.Log("Time has run out!");
                TimeCountDown = 0;
                timerIsRunning = false;
                // Invoking the click handler reuses the same path as a manual press;
                // timerIsRunning stays false until the next OnEnable.
                LevelButton.onClick.Invoke();
            }
        }
    }
    void DisplayTime(string status, float timeToDisplay)
    {
        // One second is added before flooring so the label counts from 60 down to 1: 59.3 shows 60
        // and 0.4 shows 1.
        timeToDisplay += 1;
        float seconds = Mathf.FloorToInt(timeToDisplay);
        LevelButton.GetComponentInChildren<Text>().text = string.Format("{0} {1:00}s", status, seconds);
    }
}
