/*
 * Fills the end-of-test certificate with a title, WPM, accuracy, rewards and a rank icon, then
 * animates the experience bar. Init sets the title first and then calls CalcRanK, which replaces
 * the title when no rank tier is met. Init then reads the user's level and cumulative exp and
 * starts ExpSlidebarProcess. That coroutine raises the bar over 1.5 seconds per level segment and
 * rolls over to the next level whenever a threshold is crossed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResultCertificate : MonoBehaviour
{
    #region Inspector

    [SerializeField] private TMP_Text txtTitle;
    [SerializeField] private Text txtWpm;
    [SerializeField] private Text txtAccuracy;
    [SerializeField] private TMP_Text tmpExpBonus;
    [SerializeField] private TMP_Text tmpGoldBonus;

    [SerializeField] private TMP_Text tmpLevelStart;
    [SerializeField] private TMP_Text tmpLevelEnd;
    [SerializeField] private TMP_Text tmpLevelSlider;

    [SerializeField] private Button btnBack;

    #endregion

    #region Inspector을 통해 할당해야하는 변수

    [SerializeField] private Slider sliderExp;

    #endregion

    #region Inspector 노출 x Private 변수

    [SerializeField] private List<GameObject> iconRanks;

    #endregion

    private void Awake()
    {
        btnBack.onClick.AddListener(OnClickBack);
    }

    private void OnClickBack()
    {
        // Disabling the button first means a repeated click cannot call OnClickConfirm twice.
        btnBack.interactable = false;
        TypingGame.Instance.OnClickConfirm();
    }

    public void Init(int wpm, int accuracy, int expReward, int goldReward)
    {
        if (TypingGameCollectData.Instance.GameType == TypingGameType.CERTIFICATE_PRACTICE)
        {
            txtTitle.text = "THI THỬ";
        }
        else
        {
            txtTitle.text = "THI CHỨNG CHỈ";
        }

        txtWpm.text = $"<b>{wpm}</b> <i>từ/phút</i>";
        txtAccuracy.text = $"<b>{accuracy}%</b>";

        tmpExpBonus.text = $"+ {expReward}";
        tmpGoldBonus.text = $"+ {goldReward}";

        // This must run after the title is set, so that its fallback title for unranked results
        // overrides the mode title.
        CalcRanK(accuracy, wpm);

        var levelIndex = Config.Instance.UserInfo.level;
        var totalExp = Config.Instance.UserInfo.totalExp;
        // The threshold for the current level sits at index level minus one, so level must be at
        // least 1.
        var nextLevelIndex = levelIndex - 1;         // levelIndex - 1   
        var expToNextLevel = Config.Instance.UserInfo.expLevel[nextLevelIndex].exp;

        StartCoroutine(ExpSlidebarProcess(expReward, totalExp, expToNextLevel, levelIndex));
    }

    private void CalcRanK(int accuracy, int wpm)
    {
        // Tiers are checked from best to worst, and each tier needs both its accuracy floor and
        // its WPM floor. For example, accuracy 95 with 45 WPM misses both WPM floors of the 90%
        // tier and gets rank 2 from the 85% tier. Accuracy 82 with 70 WPM reaches only the 80%
        // tier and gets rank 4.
        if (accuracy >= 90)
        {
            if (wpm >= 63)
            {
                RankUI(0);
                return;
            }

            if (wpm >= 52)
            {
                RankUI(1);
                return;
            }
        }

        if (accuracy >= 85)
        {
            if (wpm >= 41)
            {
                RankUI(2);
                return;
            }

            if (wpm >= 30)
            {
                RankUI(3);
                return;
            }
        }

        if (accuracy >= 80)
        {
            if (wpm >= 19)
            {
                RankUI(4);
                return;
            }

            if (wpm >= 8)
            {
                RankUI(5);
                return;
            }
        }

        // Any result below every tier gets rank 6, so iconRanks needs at least seven entries.
        RankUI(6);
        txtTitle.text = "KẾT QUẢ THI";
    }

    private void RankUI(int rank)
    {
        // All icons are hidden before one is shown, so exactly one rank icon stays visible.
        foreach (var icon in iconRanks)
        {
            icon.SetActive(false);
        }

        iconRanks[rank].SetActive(true);
    }
    
    private IEnumerator ExpSlidebarProcess(float expReward, float currentExp, int expToNextLevel, int currentLevel)
    {
        float time = 0;
        float timeMax = 1.5f;
        float startExp = currentExp;
        float totalExp = currentExp + expReward;
        tmpLevelSlider.text = $"{Math.Floor(currentExp)}/{Utils.ConvertMoneyToString(expToNextLevel)}";
        tmpLevelStart.text = $"{currentLevel}";
        tmpLevelEnd.text = $"{currentLevel + 1}";
        sliderExp.value = currentExp / expToNextLevel;

        // With no reward, the bar shows the starting state and does not animate.
        if (expReward <= 0)
        {
            yield break;
        }

        while (currentExp < totalExp)
        {
            time += Time.deltaTime;
            // Exp grows linearly, reaching startExp plus expReward after timeMax seconds.
            currentExp = startExp + time / timeMax * expReward;
            // Math.Min caps the label, because the last frame can step past the total.
            tmpLevelSlider.text = $"{Math.Min(Math.Floor(currentExp),totalExp)}/{Utils.ConvertMoneyToString(expToNextLevel)}";
            sliderExp.value = currentExp / expToNextLevel;

            if (currentExp >= expToNextLevel)
            {
                // On a level-up, the remaining reward restarts from the crossing point, and the
                // timer is reset so the rest also takes 1.5 seconds. For example, with a start of
                // 80, a reward of 50 and a threshold of 100, the bar crosses at about 101. The
                // remaining 29 then animates against the next threshold. Math.Max keeps the
                // remainder from going negative.
                expReward = Math.Max(0, totalExp - currentExp);
                startExp = currentExp;
                // Reads the next threshold using the level before it is incremented, which matches
                // the level minus one indexing used in Init.
                expToNextLevel = Config.Instance.UserInfo.expLevel[currentLevel].exp;
                currentLevel++;
                time = 0;
                currentExp = startExp + time / timeMax * expReward;
                tmpLevelSlider.text = $"{Math.Min(Math.Floor(currentExp),totalExp)}/{Utils.ConvertMoneyToString(expToNextLevel)}";
                tmpLevelStart.text = $"{currentLevel}";
                tmpLevelEnd.text = $"{currentLevel + 1}";
                sliderExp.value = currentExp / expToNextLevel;
            }

            yield return null;
        }
    }
}
