/*
 * Offline result screen. Init fills in the title, score, words per minute, rewards and one star
 * tier, animates the experience bar and starts a countdown. When the countdown ends it simulates a
 * click on continue. Back hands control to TypingGame's confirm handler. The experience animation
 * can pass several level thresholds, reading each new threshold from Config.
 */
using Brirovel.Common.Enum;
using Brirovel.Room;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MathBattleResultOffline : MonoBehaviour
{
    //VARIABLES GAME END

    [SerializeField]
    TypingResultTimer timerResultOffline;
    [Space(15)]
    [SerializeField]
    TextMeshProUGUI txtTittle;
    [SerializeField]
    TextMeshProUGUI txtNumberCorrect;
    [SerializeField]
    TextMeshProUGUI txtWpm;
    [SerializeField]
    TextMeshProUGUI txtExpBonus;
    [SerializeField]
    TextMeshProUGUI txtGoldBonus;
    [SerializeField]
    TextMeshProUGUI txtBtnContinue;
    [SerializeField]
    Button btnBack;
    [SerializeField]
    Button btnContinue;
    [SerializeField]
    List<Image> listImgStar;
    [SerializeField]
    GameObject objCongratulations;

    [Header("Slidebar exp process")]
    [SerializeField]
    Slider sliderExp;
    [SerializeField]
    TextMeshProUGUI txtLevelSlider;
    [SerializeField]
    TextMeshProUGUI txtLevelStart;
    [SerializeField]
    TextMeshProUGUI txtLevelEnd;

    bool _isPassLevel;
    private void Awake()
    {
        // The listeners are attached in Awake, so they are in place before Start links the timer
        // to the continue button.
        btnBack.onClick.AddListener(OnClickBack);
        btnContinue.onClick.AddListener(OnClickContinue);
    }
    void Start()
    {
        // When the result countdown expires, the continue button's onClick is invoked, so timing
        // out behaves exactly like pressing continue.
        timerResultOffline.OnTimeOver =
            () =>
            {
                btnContinue.onClick.Invoke();
            };
    }
    public void Init(bool isPass, int numberQuestion, int numberPass, int numberCorrect, int wpm, int expReward, int goldReward, int expCurrent, int expToNextLevel, int levelCurrent)
    {
        _isPassLevel = isPass;
        // ShowIconStar turns on one star and never turns any off, so all stars are cleared first
        // or a repeated Init would leave an earlier star showing.
        HideAllStarIcons();
        if (isPass)
        {
            // On a pass, the title's parent panel is hidden and the congratulations object is
            // shown, and the button reads "continue playing".
            txtTittle.transform.parent.gameObject.SetActive(false);
            objCongratulations.SetActive(true);

            txtBtnContinue.text = "Chơi tiếp";
        }
        else
        {

            txtTittle.transform.parent.gameObject.SetActive(true);
            objCongratulations.SetActive(false);
            // The title reports how many more correct answers were needed. For example, numberPass
            // 8 and numberCorrect 5 shows 3.
            txtTittle.text = String.Format("CÒN THIẾU {0} TỪ CỎ LÁ", numberPass - numberCorrect);
            txtBtnContinue.text = "Chơi lại";
            
        }
        txtNumberCorrect.text = String.Format("{0}/{1}", numberCorrect, numberQuestion);
        txtWpm.text = String.Format("{0} từ/phút", wpm);
        txtExpBonus.text = String.Format("+ {0}", expReward);
        txtGoldBonus.text = String.Format("+ {0}", goldReward);
        ShowIconStar(numberCorrect, numberQuestion);

        // The bar animation and the countdown run independently, so the countdown can fire
        // continue before the animation ends.
        StartCoroutine(ExpSlidebarProcess(expReward, expCurrent, expToNextLevel, levelCurrent));
        timerResultOffline.StartCountDown();


    }

    private void ShowIconStar(int numberCorrect, int numberQuestion)
    {

        // The ratio picks one of four stars: below 0.75 uses index 0, 0.75 to 0.85 uses 1, 0.85 to
        // 0.95 uses 2, and anything else uses 3. For example, 17 of 20 gives 0.85, which is index
        // 2. With zero questions the ratio is NaN or infinity, every test fails and index 3 is
        // shown. listImgStar needs at least four entries.
        float ratio = (float)numberCorrect / (float)numberQuestion;

        if (ratio < 0.75f)
        {
            listImgStar[0].gameObject.SetActive(true);
            return;
        }

        if (ratio >= 0.75f && ratio < 0.85f)
        {
            listImgStar[1].gameObject.SetActive(true);
            return;
        }

        if (ratio >= 0.85f && ratio < 0.95f)
        {
            listImgStar[2].gameObject.SetActive(true);
            return;
        }

        listImgStar[3].gameObject.SetActive(true);
    }
    private void HideAllStarIcons()
    {
        foreach (Image img in listImgStar)
        {
            img.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Experience rises linearly from currentExp toward currentExp plus expReward over 1.5 s,
    /// updated once per frame. For example, start 80, reward 40 and threshold 100: on the frame it
    /// reaches 100 or more, the overshoot carries into the next level and the remaining 20 animates
    /// from there.
    /// </summary>
    IEnumerator ExpSlidebarProcess(float expReward, float currentExp, int expToNextLevel, int currentLevel)
    {
        float time = 0;
        float timeMax = 1.5f;

        float startExp = currentExp;
        float totalExp = currentExp + expReward;

        txtLevelSlider.text = String.Format("{0}/{1}", Math.Floor(currentExp), expToNextLevel);
        txtLevelStart.text = currentLevel.ToString();
        txtLevelEnd.text = (currentLevel + 1).ToString();
        sliderExp.value = currentExp / expToNextLevel;

        // A zero or negative reward only shows the current state and ends the coroutine.
        if (expReward <= 0)
        {
            yield break;
        }

        // The loop ends on the first frame where currentExp exceeds totalExp, so the last
        // displayed value can pass the total by one frame's increment.
        while (currentExp <= totalExp)
        {
            time += Time.deltaTime;
            currentExp = startExp + time / timeMax * expReward;
            txtLevelSlider.text = String.Format("{0}/{1}", Math.Floor(currentExp), expToNextLevel);
            sliderExp.value = currentExp / expToNextLevel;

            if (currentExp >= expToNextLevel)
            {
                // The level wrap subtracts the threshold from both the current and the target
                // value, then restarts the timed segment from the carried-over amount.
                currentExp -= expToNextLevel;
                totalExp -= expToNextLevel;
                expReward = totalExp - currentExp;
                startExp = currentExp;
                currentLevel++;
                // The next threshold is read from Config.Instance.UserInfo, not from the
                // arguments, and is reread after each level gained.
                expToNextLevel = Config.Instance.UserInfo.expToNextLevel;
                time = 0;
                currentExp = startExp + time / timeMax * expReward;
                txtLevelSlider.text = String.Format("{0}/{1}", Math.Floor(currentExp), expToNextLevel);
                txtLevelStart.text = currentLevel.ToString();
                txtLevelEnd.text = (currentLevel + 1).ToString();
                sliderExp.value = currentExp / expToNextLevel;
            }

            yield return null;
        }
    }

    private void OnClickContinue()
    {
    }

    private void OnClickBack()
    {
        TypingGame.Instance.OnClickConfirm();
    }
}
