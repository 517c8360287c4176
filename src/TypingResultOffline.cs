/*
 * Fills the offline result screen. It shows a pass or fail title, the correct count, words per
 * minute, exp and gold, one star picked from accuracy, and an exp bar animated across any
 * level-ups. It then starts a 60-second timer whose expiry clicks Continue. Continue passes the
 * stored pass flag back to TypingGame to replay or advance, while Back disables itself and
 * confirms. Init starts a coroutine, so it must be called while the object is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TypingResultOffline : MonoBehaviour
{
    [SerializeField] private TypingResultTimer timerResultOffline;

    [Space(15)]
    [SerializeField] private TextMeshProUGUI txtTittle;
    [SerializeField] private TextMeshProUGUI txtNumberCorrect;
    [SerializeField] private TextMeshProUGUI txtWpm;
    [SerializeField] private TextMeshProUGUI txtExpBonus;
    [SerializeField] private TextMeshProUGUI txtGoldBonus;
    [SerializeField] private TextMeshProUGUI txtBtnContinue;
    [SerializeField] private Button btnBack;
    [SerializeField] private Button btnContinue;
    [SerializeField] private List<Image> listImgStar;
    [SerializeField] private GameObject objCongratulations;

    [Header("Slidebar exp process")]
    [SerializeField] private Slider sliderExp;
    [SerializeField] private TextMeshProUGUI txtLevelSlider;
    [SerializeField] private TextMeshProUGUI txtLevelStart;
    [SerializeField] private TextMeshProUGUI txtLevelEnd;



    /// <summary>
    /// Kept from Init so that Continue, whether clicked or timed out, tells TypingGame whether this
    /// round passed.
    /// </summary>
    private bool _isPassLevel;

    private void Awake()
    {
        btnBack.onClick.AddListener(OnClickBack);
        btnContinue.onClick.AddListener(OnClickContinue);
    }

    private void Start()
    {
        // Expiry goes through the button's own onClick, so the timeout takes exactly the same path
        // as a manual Continue.
        timerResultOffline.OnTimeOver = () =>
        {
            btnContinue.onClick.Invoke();
        };
    }

    public void Init(bool isPass, int numberQuestion, int numberPass, int numberCorrect, int wpm, int expReward, int goldReward)
    {
        _isPassLevel = isPass;
        HideAllStarIcons();
        if (isPass)
        {
            txtTittle.transform.parent.gameObject.SetActive(false);
            objCongratulations.SetActive(true);
            txtBtnContinue.text = "Chơi tiếp";
        }
        else
        {
            txtTittle.transform.parent.gameObject.SetActive(true);
            objCongratulations.SetActive(false);
            // Words still needed equals the pass mark minus correct answers. For example, a pass
            // mark of 20 with 17 correct shows 3.
            txtTittle.text = string.Format("CÒN THIẾU {0} TỪ CỐ LÊN", numberPass - numberCorrect);
            txtBtnContinue.text = "Chơi lại";
        }
        txtNumberCorrect.text = string.Format("{0}/{1}", numberCorrect, numberQuestion);
        txtWpm.text = string.Format("{0} từ/phút", wpm);
        txtExpBonus.text = string.Format("+ {0}", expReward);
        txtGoldBonus.text = string.Format("+ {0}", goldReward);
        ShowIconStar(numberCorrect, numberQuestion);

        int currentLevel = Config.Instance.UserInfo.level;
        int currentExp = Config.Instance.UserInfo.totalExp;
        // expLevel is indexed by level minus one, so level 1 reads element 0 for the threshold of
        // its current level.
        int expToNextLevel = Config.Instance.UserInfo.expLevel[currentLevel - 1].exp;
        StartCoroutine(ExpSlidebarProcess(expReward, currentExp, expToNextLevel, currentLevel));

        timerResultOffline.StartCountDown();
    }

    private void ShowIconStar(int numberCorrect, int numberQuestion)
    {
        // Float division gives accuracy. For example, 17/20 = 0.85 lands in the third band, index
        // 2. Exactly one star shows because all were hidden first. With zero questions the result
        // is Infinity or NaN, which falls through to index 3.
        float statPro = (float)numberCorrect / numberQuestion;
        if (statPro < 0.75f)
        {
            listImgStar[0].gameObject.SetActive(true);
        }
        else if (statPro >= 0.75f && statPro < 0.85f)
        {
            listImgStar[1].gameObject.SetActive(true);
        }
        else if (statPro >= 0.85f && statPro < 0.95f)
        {
            listImgStar[2].gameObject.SetActive(true);
        }
        else
        {
            listImgStar[3].gameObject.SetActive(true);
        }
    }

    private void HideAllStarIcons()
    {
        foreach (var star in listImgStar)
        {
            star.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Animates the bar over 1.5 seconds per segment, treating exp as a running total checked
    /// against each level's threshold. Example: 80 exp, a 100 threshold and a 50 reward fill toward
    /// 100. Crossing it switches to the next threshold, increments the level labels and carries on
    /// with the remaining reward.
    /// </summary>
    private IEnumerator ExpSlidebarProcess(float expReward, float currentExp, int expToNextLevel, int currentLevel)
    {
        float time = 0;
        float timeMax = 1.5f;
        float startExp = currentExp;
        float totalExp = currentExp + expReward;

        txtLevelSlider.text = string.Format("{0}/{1}", Math.Floor(currentExp), Utils.ConvertMoneyToString(expToNextLevel));
        txtLevelStart.text = currentLevel.ToString();
        txtLevelEnd.text = (currentLevel + 1).ToString();
        // The bar value is exp divided by the current threshold, so it is set to its starting fill
        // before any animation.
        sliderExp.value = currentExp / expToNextLevel;

        // With no reward, only the static bar is shown.
        if (expReward <= 0) yield break;

        while (currentExp <= totalExp)
        {
            time += Time.deltaTime;
            currentExp = startExp + (time / timeMax) * expReward;

            // Math.Min keeps the label from overshooting the final total on the last frame, even
            // though currentExp can pass it.
            txtLevelSlider.text = string.Format("{0}/{1}", Math.Min(Math.Floor(currentExp), totalExp), Utils.ConvertMoneyToString(expToNextLevel));
            sliderExp.value = currentExp / expToNextLevel;

            if (currentExp >= expToNextLevel)
            {
                expReward = totalExp - currentExp;
                startExp = currentExp;
                // currentLevel has not been incremented yet, so expLevel[currentLevel] is the next
                // level's entry.
                expToNextLevel = Config.Instance.UserInfo.expLevel[currentLevel].exp;
                currentLevel++;
                time = 0;
                currentExp = startExp + (time / timeMax) * expReward;
                
                txtLevelSlider.text = string.Format("{0}/{1}", Math.Min(Math.Floor(currentExp), totalExp), Utils.ConvertMoneyToString(expToNextLevel));
                txtLevelStart.text = currentLevel.ToString();
                txtLevelEnd.text = (currentLevel + 1).ToString();
                sliderExp.value = currentExp / expToNextLevel;
            }
            yield return null;
        }
    }

    private void OnClickContinue()
    {
        TypingGame.Instance.PlayAgainOffline(_isPassLevel);
    }

    private void OnClickBack()
    {
        // Disabled on the first press so that repeated clicks cannot confirm twice.
        btnBack.interactable = false;
        TypingGame.Instance.OnClickConfirm();
    }
}
