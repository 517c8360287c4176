/*
 * Fills the user panel from Config.Instance.UserInfo with the name, level, experience text and
 * bar, and a head and upper-body avatar chosen from equipment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Brirovel.Common.Enum;

public class UIUserInfo : MonoBehaviour
{
    #region Fields
    [SerializeField] private RawImage imgAvatar;
    [SerializeField] private TMP_Text txtUserName;
    [SerializeField] private TMP_Text txtLevel;
    [SerializeField] private TMP_Text txtExp;
    [SerializeField] private Slider sliderExp;

    [SerializeField] private Image imgAvatarHead;
    [SerializeField] private Image imgAvatarBody;
	#endregion

    #region Methods
    public void UpdateInfo()
    {
        var info = Config.Instance.UserInfo;
        txtUserName.text = info.displayName;
        txtLevel.text = info.level.ToString();
        txtExp.text = info.totalExp + "/" + info.expToNextLevel;
        // Float division gives the fill fraction, so 30 of 120 exp gives 0.25; an expToNextLevel
        // of 0 yields infinity or NaN rather than an exception.
        sliderExp.value = (float)info.totalExp / (float)info.expToNextLevel;
        Config.Instance.Gold = info.totalStar;

        // Equipment from the user info is converted by SkinManager; without it, the avatar falls
        // back to SkinManager.Instance.SkinUsers.
        if (info.equipment != null)
        {
            UpdateAvatar(SkinManager.Instance.GetSkinPlayer(info.equipment));
        }
        else
        {
            UpdateAvatar(SkinManager.Instance.SkinUsers);
        }
    }

    public void UpdateAvatar(Dictionary<BodyPositionEnum, string> equipment)
    {
        // A missing HEAD or UPPER_BODY entry leaves the value null, which is passed on to the
        // Config image getters.
        equipment.TryGetValue(BodyPositionEnum.HEAD, out var head);
        equipment.TryGetValue(BodyPositionEnum.UPPER_BODY, out var body);
        imgAvatarHead.sprite = Config.Instance.GetImageAvatarHead(head);
        imgAvatarBody.sprite = Config.Instance.GetImageAvatarUppberBody(body);
    }
    #endregion
}
