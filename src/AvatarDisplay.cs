/*
 * Fills an avatar widget's optional head, body, wing, banner, level and name elements from caller
 * data or, when isMine is true, from the local player's equipped skins and config. Each has-flag
 * decides whether its element is touched, so elements whose flag is off may stay unassigned. Wing
 * and banner come from the SOAvatar entry whose level range holds the level. Head and body come
 * from skin ids, passed either singly or as a fitting dictionary.
 */
using System.Collections.Generic;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AvatarDisplay : MonoBehaviour
{
    [SerializeField] private SOAvatar soAvatar;

    [Header("Image")] [SerializeField] private bool hasHead;

    [ShowIf(nameof(hasHead), true)] [SerializeField]
    private Image imgHeadAvatar;

    [SerializeField] private bool hasBody;

    [ShowIf(nameof(hasBody), true)] [SerializeField]
    private Image imgBodyAvatar;

    [SerializeField] private bool hasWing;

    [ShowIf(nameof(hasWing), true)] [SerializeField]
    private Image imgWingsAvatar;

    [SerializeField] private bool hasBanner;

    [ShowIf(nameof(hasBanner), true)] [SerializeField]
    private Image imgBannerAvatar;

    [SerializeField] private bool hasTxtName;

    [ShowIf(nameof(hasTxtName), true)] [SerializeField]
    private TMP_Text txtName;

    [SerializeField] private bool hasTxtLevel;

    [ShowIf(nameof(hasTxtLevel), true)] [SerializeField]
    private TMP_Text txtLevel;

    [ShowIf(nameof(hasTxtLevel), true)] [SerializeField]
    private string levelFormat;

    public void Initialized(bool isMine, string idHead, string idUpperBody, string displayName, int level)
    {
        // For the local player, every caller argument except isMine is discarded and replaced with
        // the equipped skins, display name and level.
        if (isMine)
        {
            // lấy từ SkinManager
            idHead = Singleton<SkinManager>.Instance.SkinUsers[BodyPositionEnum.HEAD];
            idUpperBody = Singleton<SkinManager>.Instance.SkinUsers[BodyPositionEnum.UPPER_BODY];
            displayName = Singleton<Config>.Instance.UserData.data.displayName;
            level = Singleton<Config>.Instance.UserInfo.level;
        }

        // Get returns null when no range covers the level, and infoAvatar is read without a check,
        // so levels shown with a wing or banner must fall inside a configured range.
        var infoAvatar = soAvatar.Get(level);

        // A null or empty id leaves whatever sprite the image already had.
        if (hasHead && !string.IsNullOrEmpty(idHead))
        {
            imgHeadAvatar.sprite = Singleton<Config>.Instance.GetImageAvatarHead(idHead);
        }

        if (hasBody && !string.IsNullOrEmpty(idUpperBody))
        {
            imgBodyAvatar.sprite = Singleton<Config>.Instance.GetImageAvatarUppberBody(idUpperBody);
        }

        if (hasWing)
        {
            imgWingsAvatar.sprite = infoAvatar.Wing;
        }

        if (hasBanner)
        {
            imgBannerAvatar.sprite = infoAvatar.Banner;
        }

        if (hasTxtLevel)
        {
            // levelFormat takes the level as argument {0}; for example, a format of "Lv.{0}" with
            // level 7 displays "Lv.7".
            txtLevel.text = string.Format(levelFormat, level);
        }

        if (hasTxtName)
        {
            txtName.text = displayName;
        }
    }

    public void Initialized(bool isMine, Dictionary<BodyPositionEnum, string> fittings,
        string displayName, int level)
    {
        if (isMine)
        {
            // lấy từ SkinManager
            var idHead = Singleton<SkinManager>.Instance.SkinUsers[BodyPositionEnum.HEAD];
            // In this overload the local player's skins are applied here, before the fittings
            // block, so a non-null fittings dictionary can still override them.
            if (hasHead)
            {
                imgHeadAvatar.sprite = Singleton<Config>.Instance.GetImageAvatarHead(idHead);
            }

            var idUpperBody = Singleton<SkinManager>.Instance.SkinUsers[BodyPositionEnum.UPPER_BODY];
            if (hasBody)
            {
                imgBodyAvatar.sprite = Singleton<Config>.Instance.GetImageAvatarUppberBody(idUpperBody);
            }

            displayName = Singleton<Config>.Instance.UserData.data.displayName;
            level = Singleton<Config>.Instance.UserInfo.level;
        }

        var infoAvatar = soAvatar.Get(level);

        if (fittings != null)
        {
            try
            {
                // The head lookup uses TryGetValue and is skipped when the key is absent, but the
                // body uses the indexer, which throws KeyNotFoundException when UPPER_BODY is
                // missing; a head sprite set just before stays in place.
                if (hasHead && fittings.TryGetValue(BodyPositionEnum.HEAD, out var fittingHead))
                {
                    imgHeadAvatar.sprite =
                        Singleton<Config>.Instance.GetImageAvatarHead(fittingHead);
                }

                if (hasBody)
                {
                    imgBodyAvatar.sprite =
                        Singleton<Config>.Instance.GetImageAvatarUppberBody(fittings[BodyPositionEnum.UPPER_BODY]);
                }
            }
            catch
            {
                // The exception is swallowed after logging, so wing, banner, level and name are
                // still filled.
                Debug.Log($"Trả về Fitting rỗng");
            }
        }

        if (hasWing)
        {
            imgWingsAvatar.sprite = infoAvatar.Wing;
        }

        if (hasBanner)
        {
            imgBannerAvatar.sprite = infoAvatar.Banner;
        }

        if (hasTxtLevel)
        {
            txtLevel.text = string.Format(levelFormat, level);
        }

        if (hasTxtName)
        {
            txtName.text = displayName;
        }
    }
}
