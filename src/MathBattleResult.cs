/*
 * Fills the end-of-match result panel and animates the experience bar. Init sets the reward texts,
 * rank icon and ticket reward, and stores the experience bonus. Start then reads the player's
 * level and experience from Config and runs the bar animation with that bonus, so Init must run
 * before Start for the bonus to animate. The back and continue buttons hand control back to
 * MathBattleGame, and SendDataCompetitionResult posts a separate JSON summary of the match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Brirovel.Common;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using Brirovel.Room;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using _1.Game.Scripts.DTO;


public class MathBattleResult : MonoBehaviour
{
    [Header("Reward")]
    [SerializeField] private TextMeshProUGUI txtNumberCorrect;
    [SerializeField] private TextMeshProUGUI txtWpm;
    [SerializeField] private TextMeshProUGUI txtExpBonus;
    [SerializeField] private TextMeshProUGUI txtGoldBonus;
    [SerializeField] private TextMeshProUGUI txtAmountTicket;

    [SerializeField] private GameObject panelRewardTicket;
    [SerializeField] private List<Image> listImgTicket;
    [SerializeField] private List<Sprite> listSpriteTicket;

    [Header("Button")]
    [SerializeField] private Button btnBack;
    [SerializeField] private Button btnContinue;

    [SerializeField] private List<Image> imgRanks;
    [SerializeField] private Text txtRank;

    [Header("Slidebar exp process")]
    [SerializeField] private Slider sliderExp;
    [SerializeField] private TMP_Text txtSliderExp;
    [SerializeField] private TMP_Text txtCurrentLevel;
    [SerializeField] private TMP_Text txtNextLevel;

    private const string SUBFIX_SCORE = " điểm";
    private const string SUBFIX_WPM = " từ/phút";

    /// <summary>
    /// _expBonus is set by Init and the other fields by Start, all before the bar coroutine starts.
    /// </summary>
    int _expBonus;
    int _expCurrent;
    int _expNextLevel;
    int _currentLevel;

    private void Start()
    {
        btnContinue.onClick.AddListener(OnClickContinue);
        btnBack.onClick.AddListener(OnClickBack);

        _currentLevel = Config.Instance.UserInfo.level;
        _expCurrent = Config.Instance.UserInfo.totalExp;
        // expLevel is indexed by level minus one, so this is the threshold for the current level.
        _expNextLevel = Config.Instance.UserInfo.expLevel[_currentLevel - 1].exp;

        StartCoroutine(ExpSlidebarProcess(
            _expBonus,
            _expCurrent,
            _expNextLevel,
            _currentLevel)
        );
    }

    public void Init(int numberCorrect, int numberTotal, int wpm, int expBonus, int goldBonus, int rank, List<RewardItem> rewardItems) {
        txtNumberCorrect.text = numberCorrect.ToString();
        txtWpm.text = wpm.ToString();

        // The words-per-minute label is only switched on for the typing game; otherwise its active
        // state stays as set in the scene.
        if(Singleton<RoomData>.Instance.GameType == GameType.TypingGame)
        {
            txtWpm.gameObject.SetActive(true);
        }

        txtExpBonus.text = "+" + expBonus.ToString();
        txtGoldBonus.text = "+" + goldBonus.ToString();
        HideAllRankIcons();

        _expBonus = expBonus;

        // Rank icons are zero-based and capped at the fourth: rank 1 uses index 0, and rank 6 uses
        // index 3.
        int _rank = Math.Min((rank - 1), 3);

        imgRanks[_rank].gameObject.SetActive(true);
        txtRank.text = rank.ToString();

        ShowIconTicket(rewardItems);

    }

    /// <summary>
    /// Only the first reward item is shown. The panel is hidden when the list is null or empty, or
    /// when the first item has no id or a zero amount. Otherwise its sprite is taken from
    /// listSpriteTicket at Index minus 101, so an item with Index 101 uses the first sprite.
    /// </summary>
    private void ShowIconTicket(List<RewardItem> rewardItems)
    {
        foreach (Image img in listImgTicket)
        {
            img.gameObject.SetActive(false);
        }

        if(rewardItems == null || rewardItems.Count == 0 || rewardItems[0].Id == null || rewardItems[0].Amount == 0 || rewardItems[0].Id == "")
        {
            panelRewardTicket.SetActive(false);
            return;
        }
        else
        {
            Debug.LogError("RewardItems ID: " + rewardItems[0].Id);
            Debug.LogError("RewardItems Amount: " + rewardItems[0].Amount.ToString());
            txtAmountTicket.text = "+" + rewardItems[0].Amount.ToString();
            listImgTicket[0].gameObject.SetActive(true);
            listImgTicket[0].sprite = listSpriteTicket[rewardItems[0].Index - 101];
        }
    }

    private void HideAllRankIcons()
    {
        foreach (Image img in imgRanks)
        {
            img.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Serializes the match summary to indented JSON and hands it to API.SaveCompetitionResult; the
    /// level sent is RoomOptionParam's level plus one.
    /// </summary>
    public void SendDataCompetitionResult(int rank, int numberCorrect, int wpm)
    {
        var json = new CompetitionResult()
        {
            level = RoomOptionParam.Instance.level + 1,
            rank = rank,
            correctWords = numberCorrect,
            wpm = wpm,
            roomName = RoomOptionParam.Instance.roomNickName,
            roomId = RoomOptionParam.Instance.roomId,
        };

        var jsonConvert = JsonConvert.SerializeObject(json, Formatting.Indented);
        Debug.Log("EDG Json MathBattle " + jsonConvert);
        API.SaveCompetitionResult(jsonConvert);
    }

    /// <summary>
    /// Moves the bar linearly with frame time, taking two seconds per segment, and sets the slider
    /// to experience over the current threshold. For example, with 80 exp, a 40 reward and a
    /// threshold of 100, the bar starts at 0.8. When it reaches 100, the remaining 20 or so becomes
    /// the new reward, the next threshold is read, the level labels go up, and the timer restarts.
    /// </summary>
    IEnumerator ExpSlidebarProcess(float expReward, float currentExp, int expToNextLevel, int currentLevel) {
        float time = 0f;
        float timeMax = 2f;
        float startExp = currentExp;
        float totalExp = currentExp + expReward;

        txtCurrentLevel.text = currentLevel.ToString();
        txtNextLevel.text = (currentLevel + 1).ToString();
        txtSliderExp.text = $"{Math.Floor(currentExp)}/{Utils.ConvertMoneyToString(expToNextLevel)}";
        sliderExp.value = currentExp / expToNextLevel;

        // With no bonus, the bar only shows the starting value.
        if (expReward <= 0) {
            yield break;
        }

        // The loop ends once the elapsed time passes timeMax in the current segment, which pushes
        // currentExp just past totalExp; the text is clamped to totalExp so this overshoot is not
        // displayed.
        while (currentExp <= totalExp) {
            time += Time.deltaTime;
            currentExp = startExp + time / timeMax * expReward;
            txtSliderExp.text = $"{Math.Min(Math.Floor(currentExp), totalExp)}/{Utils.ConvertMoneyToString(expToNextLevel)}";
            sliderExp.value = currentExp / expToNextLevel;

            if (currentExp >= expToNextLevel) {
                expReward = totalExp - currentExp;
                startExp = currentExp;
                // currentLevel still holds the old level here, so expLevel[currentLevel] is the
                // next level's threshold, read before the increment.
                expToNextLevel = Config.Instance.UserInfo.expLevel[currentLevel].exp;
                currentLevel++;
                time = 0f;
                currentExp = startExp + time / timeMax * expReward;
                txtSliderExp.text = $"{Math.Min(Math.Floor(currentExp), totalExp)}/{Utils.ConvertMoneyToString(expToNextLevel)}";
                txtCurrentLevel.text = currentLevel.ToString();
                txtNextLevel.text = (currentLevel + 1).ToString();
                sliderExp.value = currentExp / expToNextLevel;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Back asks MathBattleGame to show its confirm popup, while continue calls its confirm handler
    /// directly.
    /// </summary>
    void OnClickBack()
    {
        MathBattleGame.Instance.ShowConfirmPopup();
    }

    void OnClickContinue()
    {

        MathBattleGame.Instance.OnClickConfirm();
    }
}
