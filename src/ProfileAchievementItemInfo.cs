/*
 * One row in the achievement detail panel, for a single level of an achievement. Init fills the
 * one-based level name, the level's description and rewards, the progress as current points over
 * the level limit, and the badge. Claimed levels show the completed mark. Other levels show the
 * reward and a claim button, enabled only when points reach the limit and the shared IsFirstClaim
 * flag is still set. Claiming notifies the profile manager, advances the cached achievement's
 * milestone and asks the profile UI to reload.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProfileAchievementItemInfo : MonoBehaviour
{
    public static string NAME_LEVEL = "{0} LV {1}";
    [SerializeField] TextMeshProUGUI txtName;
    [SerializeField] TextMeshProUGUI txtDescription;
    [SerializeField] TextMeshProUGUI txtExp;
    [SerializeField] TextMeshProUGUI txtGold;
    [SerializeField] TextMeshProUGUI txtProcess;
    [SerializeField] Button btnClaim;
    [SerializeField] GameObject objCompleted;
    [SerializeField] GameObject objReward;

    [SerializeField] List<Image> listImgAchievement;

    static string PROCESS = "{0}/{1}";

    BEAchievementDto _achievementItem;

    void Start()
    {
        btnClaim.onClick.AddListener(OnclickClaim);
    }
    public void Init(int index, BEAchievementDto data)
    {
        _achievementItem = data;
        SetName(data, index);
        txtDescription.text = data.AllLevelConfig[index].Description;
        // ProcessingPoint is one total shared by every level row, compared here with this level's
        // limit.
        txtProcess.text = string.Format(PROCESS,Utils.ConvertMoneyToString(data.ProcessingPoint),Utils.ConvertMoneyToString(data.AllLevelConfig[index].LimitPoint));
        ShowImgAchievement(index);
        ShowStatus(index, data);

        txtGold.text = data.AllLevelConfig[index].GoldReward.ToString();
        txtExp.text = data.AllLevelConfig[index].ExpReward.ToString();

        ShowBtnClaim();
    }

    void SetName(BEAchievementDto data, int index)
    {
        // Levels are shown one-based, so index 0 reads "Name LV 1".
        string name = string.Format(NAME_LEVEL, data.AchievementName,index+1);
        txtName.text = name;
    }

    void ShowImgAchievement(int index)
    {
        HideImgAchievement();
        listImgAchievement[index].gameObject.SetActive(true);
    }

    void HideImgAchievement()
    {
        foreach (var item in listImgAchievement)
        {
            item.gameObject.SetActive(false);
        }
    }

    void ShowStatus(int index, BEAchievementDto data)
    {
        // A level counts as completed only if its index is at most the milestone and its received
        // flag is true. For example, milestone 1 with ListReceived [true, false] marks row 0
        // completed and shows row 1's reward.
        if (index <= data.Milestone && data.ListReceived[index] == true)
        {
            objReward.SetActive(false);
            objCompleted.SetActive(true);
        }
        else
        {
            objReward.SetActive(true);
            objCompleted.SetActive(false);
            SetButton(data.ProcessingPoint, data.AllLevelConfig[index].LimitPoint,Singleton<ProfileManager>.Instance.IsFirstClaim);
        }
    }

    void SetButton(long currentPoint, int targetPoint,bool isFirstClaim)
    {
        if(currentPoint >= targetPoint & isFirstClaim)
        {
            btnClaim.interactable = true;
            // Clearing the flag keeps later rows disabled even if their limits are met, until
            // ProfileAchievementInfo.Init sets it again.
            Singleton<ProfileManager>.Instance.IsFirstClaim = false;
        }
        else
        {
            btnClaim.interactable = false;
        }
    }

    void ShowBtnClaim()
    {
        btnClaim.gameObject.SetActive(true);
    }

    void HideBtnClaim()
    {
        btnClaim.gameObject.SetActive(false);
    }

    void OnclickClaim()
    {
        Singleton<ProfileManager>.Instance.PutAchievement(_achievementItem.AchievementId);
        foreach(BEAchievementDto acv in Singleton<ProfileManager>.Instance.ProfileAchivements)
        {
            if(acv.AchievementId == _achievementItem.AchievementId)
            {
                // The current milestone is taken as the index of the level being claimed. So
                // milestone 1 marks index 1 as received and moves the milestone to 2.
                UpdateAchievementData(acv, _achievementItem.Milestone);
            }
        }
        UIProfile.Instance.ReloadAchievement(_achievementItem);
    }

    void UpdateAchievementData(BEAchievementDto acv, int index)
    {
        acv.Milestone = index + 1;
        acv.ListReceived[index] = true;
    }

}
