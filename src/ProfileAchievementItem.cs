/*
 * One tile in the achievement list. Init shows the name and the badge image for the current
 * milestone. Pointer down toggles selection, but only on the player's own profile. The tile first
 * asks the profile UI to clear every highlight, then flips its own IsSelected flag and shows or
 * hides the detail panel to match.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ProfileAchievementItem : MonoBehaviour,IPointerDownHandler
{
    [SerializeField] TextMeshProUGUI txtName;
    [SerializeField] Image imgUnClaim;
    [SerializeField] Image bgUnselect;
    [SerializeField] Image bgSelect;
    [SerializeField] List<Image> listImgAchievement;
    [SerializeField] Button btnShowInfo;
    /// <summary>
    /// ProfileAchievement.HideAllSelectAchivementItem clears this on every tile except the one
    /// whose achievement it is given.
    /// </summary>
    public bool IsSelected { get; set; }
    BEAchievementDto _achievementItem;
    void Start()
    {
        btnShowInfo.onClick.RemoveAllListeners();
    }

    public void Init(BEAchievementDto data)
    {
        _achievementItem = data;
        txtName.text = data.AchievementName;
        ShowImgAchievement(data.Milestone);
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

    int GetIndexImage(string indexImg)
    {
        if (string.IsNullOrEmpty(indexImg))
        {
            return 0;
        }
        // Parses the characters after the first three. For example, "abc7" gives 7, and a string
        // of three characters or fewer throws.
        return Convert.ToInt32(indexImg.Substring(3));
    }

    public string GetItemID()
    {
        return _achievementItem.AchievementId;
    }

    void CheckSelected()
    {
        if (IsSelected)
        {
            ShowSelected();
        }
        else
        {
            HideSelected();
        }
    }

    public void ShowSelected()
    {
        bgUnselect.gameObject.SetActive(false);
        bgSelect.gameObject.SetActive(true);
    }

    public void HideSelected()
    {
        bgSelect.gameObject.SetActive(false);
        bgUnselect.gameObject.SetActive(true);
    }

    public bool IsSameItem(string id)
    {
        if (_achievementItem.AchievementId == id)
        {
            return true;
        }
        return false;
    }

    void OnClickShowInfo()
    {
        if (!Singleton<ProfileManager>.Instance.IsMyProfile)
        {
            return;
        }
        UIProfile.Instance.HideAllSelectAchivementItem(_achievementItem);
        if (IsSelected)
        {
            IsSelected = false;
            UIProfile.Instance.HideAchievementInfo();
            HideSelected();
        }
        else
        {
            IsSelected = true;
            UIProfile.Instance.ShowAchievementInfo(_achievementItem);
            ShowSelected();
        }
      
    }

    /// <summary>
    /// Selection reacts to pointer down, not to the button's click event, whose listeners Start
    /// removes.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        OnClickShowInfo();
    }
}
