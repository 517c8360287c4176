/*
 * Shows the detail panel for one achievement: its name with milestone level, its description, the
 * badge for the milestone, and one ProfileAchievementItemInfo row per level config. Init sets the
 * profile manager's IsFirstClaim flag before the rows are built, so at most the first claimable
 * row enables its claim button.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProfileAchievementInfo : MonoBehaviour
{
    public static string NAME_LEVEL = "{0} LV {1}";
    [SerializeField] TextMeshProUGUI txtName;
    [SerializeField] TextMeshProUGUI txtDescription;
    [SerializeField] Transform content;
    [SerializeField] ProfileAchievementItemInfo achievementItemInfo;
    [SerializeField] List<Image> listImgAchievement;
    BEAchievementDto _achievementItem;

    public void Init(BEAchievementDto data)
    {
        _achievementItem = data;
        Singleton<ProfileManager>.Instance.IsFirstClaim = true;
        SetName(data);
        txtDescription.text = data.DescriptionProfile;
        ShowImgAchievement(data.Milestone);

        SetItemInfo();
    }

    void SetName(BEAchievementDto data)
    {
        // For example, name "X" at milestone 2 shows "X LV 2".
        string name = string.Format(NAME_LEVEL, data.AchievementName, data.Milestone);
        txtName.text = name;
    }

    void ShowImgAchievement(int index)
    {
        HideImgAchievement();
        // The milestone is used directly as an index, so the image list needs more entries than
        // the highest milestone. Milestone 2 shows the third image.
        listImgAchievement[index].gameObject.SetActive(true);   
    }

    void HideImgAchievement()
    {
        foreach (var item in listImgAchievement)
        {
            item.gameObject.SetActive(false);
        }
    }

    void SetItemInfo()
    {
        ClearItemInfo();
        for (int i = 0; i < _achievementItem.AllLevelConfig.Count; i++)
        {
            ProfileAchievementItemInfo pai = Instantiate(achievementItemInfo, content);
            pai.Init(i, _achievementItem);
        }
    }

    void ClearItemInfo()
    {
        ProfileAchievementItemInfo[] itemInfo = content.GetComponentsInChildren<ProfileAchievementItemInfo>();
        if (itemInfo != null)
        {
            foreach (ProfileAchievementItemInfo item in itemInfo)
            {
                Destroy(item.gameObject);
            }
        }
    }
}
