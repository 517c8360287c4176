/*
 * Builds the profile's achievement list once the profile manager has data. ShowAchivement starts a
 * coroutine that waits each frame until the achievement list is non-empty. It then hides the
 * detail panel, shows how many achievements have a milestone above zero, and rebuilds one item per
 * achievement under content. The selection helpers walk the created items to clear or highlight
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProfileAchievement : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI txtTotalAchievement;
    [SerializeField] ProfileAchievementItem profileAchievementItem;
    [SerializeField] ProfileAchievementInfo profileAchievementInfo;
    [SerializeField] Transform content;
    /// <summary>
    /// Format string that takes the achieved count as {0}.
    /// </summary>
    static string TOTAL_ACHIEVEMENT = "Thành tích đạt được ({0})";
    List<ProfileAchievementItem> _achievementItems = new List<ProfileAchievementItem>();
    public void ShowAchivement()
    {
        StartCoroutine(IE_SetupData());
    }

    IEnumerator IE_SetupData()
    {
        // With an empty list the coroutine keeps waiting and Init never runs.
        while (Singleton<ProfileManager>.Instance.ProfileAchivements.Count == 0)
        {
            yield return null;
        }
        Init();
    }

    void Init()
    {
        HideProfileAchievementInfo();
        SetTotalAchievement();
        SetAchievementItem();
    }

    void SetTotalAchievement()
    {
        // For example, milestones 0, 2 and 1 give a total of 2.
        int totalAchievement = Singleton<ProfileManager>.Instance.ProfileAchivements
            .Count(x => x.Milestone > 0);
        txtTotalAchievement.text = string.Format(TOTAL_ACHIEVEMENT, totalAchievement);
    }

    void SetAchievementItem()
    {
        List<BEAchievementDto> listAchievements = Singleton<ProfileManager>.Instance.ProfileAchivements;
        _achievementItems.Clear();
        // Destroys every item component under content, including ones not tracked in the list.
        // Unity destroys them at end of frame, so for now the new items sit beside them.
        ClearAchievementItem();         
        for (int i = 0; i < listAchievements.Count; i++)
        {
            ProfileAchievementItem pai = Instantiate(profileAchievementItem, content);
            pai.Init(listAchievements[i]);
            _achievementItems.Add(pai);
        }
    }

    void ClearAchievementItem()
    {
        ProfileAchievementItem[] itemInfo = content.GetComponentsInChildren<ProfileAchievementItem>();
        if (itemInfo != null)
        {
            foreach (ProfileAchievementItem item in itemInfo)
            {
                Destroy(item.gameObject);
            }
        }
    }

    public void ShowProfileAchievementInfo(BEAchievementDto achievement)
    {
        profileAchievementInfo.gameObject.SetActive(true);
        profileAchievementInfo.Init(achievement);
    }

    public void HideProfileAchievementInfo()
    {
        profileAchievementInfo.gameObject.SetActive(false);
    }

    public void HideAllSelectAchivementItem(BEAchievementDto bEAchievement)
    {
        foreach (ProfileAchievementItem item in _achievementItems)
        {
            item.HideSelected();
            // Every tile's highlight is turned off. The tile for the given achievement keeps its
            // IsSelected flag, so its own click can toggle it.
            if (!item.GetItemID().Equals(bEAchievement.AchievementId))
            {
                item.IsSelected = false;
            }
        }
    }

    public void ShowObjSelected(string achievementId)
    {
        foreach (ProfileAchievementItem item in _achievementItems)
        {
            if (item.IsSameItem(achievementId))
            {
                item.ShowSelected();
            }
        }
    }
}
