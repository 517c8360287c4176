/*
 * Drives one player avatar in the math battle scene: its name and score labels, ready and owner
 * markers, equipped clothing parts and shoot animation. Init stores the player's identity and
 * applies the name and skin; the remaining methods each flip a single marker or update the score
 * independently.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using DG.Tweening;
using Brirovel.Common;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.GlobalIllumination;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MathBattlePlayer : MonoBehaviour
{
    [SerializeField] private Transform transSpawnArrow;
    [SerializeField] private PlayerSkin curSkin;
    [SerializeField] private TextMeshPro txtName;
    [SerializeField] private TextMeshPro txtScore;
    [SerializeField] private GameObject bgDefault;
    [SerializeField] private GameObject bgMine;
    [SerializeField] private GameObject goNotReady;
    [SerializeField] private GameObject goReady;
    [SerializeField] private GameObject key;
    [SerializeField] List<PartChange> shopPartChange;
    [SerializeField] List<GameObject> parts;
    /// <summary>
    /// Value behind the score label; SetScore overwrites it and AddScore adds to it.
    /// </summary>
    private int _score;
    private int _totalTime;

    public int Score => _score;
    public int Totaltime => _totalTime;

    public bool IsReady { get; set; }

    public string PlayerName { get; private set; }
    public int Index { get; set; }

    public string UserId { get; set; }


    /// <summary>
    /// Sets the identity fields, the name label and the clothing; the owner marker is left to
    /// SetOwner and HideOwner.
    /// </summary>
    public void Init(int index, Dictionary<BodyPositionEnum, string> characterEquipments, string playerName, bool isRoomOwner, string userId)
    {
        Index = index;
        PlayerName = playerName;
        UserId = userId;

        SetName(playerName);
        ChangeSkin(characterEquipments);
    }
    public void SetScore(int score)
    {
        _score = score;
        txtScore.text = score.ToString();
    }
    /// <summary>
    /// Applies clothing by scanning every entry in the shop's item data and loading each one whose
    /// key matches the head, upper body, lower body or foot id. The slot used comes from the item's
    /// own type via SkinManager, not from which id it matched. A slot missing from the dictionary
    /// leaves its id null, which matches no key, so that part stays as it was; a null dictionary
    /// changes nothing.
    /// </summary>
    public void ChangeSkin(Dictionary<BodyPositionEnum, string> characterEquipments)
    {
        if (characterEquipments != null)
        {
            characterEquipments.TryGetValue(BodyPositionEnum.HEAD, out string headID);
            characterEquipments.TryGetValue(BodyPositionEnum.UPPER_BODY, out string bodyID);
            characterEquipments.TryGetValue(BodyPositionEnum.LOWER_BODY, out string lowerID);
            characterEquipments.TryGetValue(BodyPositionEnum.FOOT, out string footID);

        
            foreach (KeyValuePair<string, ItemInfo> itemIDPart in Singleton<ShopManager>.Instance.DicItemDatas)
            {
                if (itemIDPart.Key.Equals(headID) || itemIDPart.Key.Equals(bodyID)|| itemIDPart.Key.Equals(lowerID)|| itemIDPart.Key.Equals(footID))
                {
                    BodyPositionEnum bodyPosition = Singleton<SkinManager>.Instance.ConvertItemTypeToBodyPos(itemIDPart.Value.itemType);
                    ChangePart(bodyPosition, itemIDPart.Value);
                }
            }
        }
    }
    public void ChangePart(BodyPositionEnum position, ItemInfo itemInfo)
    {
        // shopPartChange is indexed by the enum's integer value minus one, so its order must
        // follow BodyPositionEnum.
        int index = (int)position - 1;
        ItemInfo info = itemInfo;
        shopPartChange[index].LoadPart(info.index, position, info.itemId);
    }

    /// <summary>
    /// The arrow is spawned at transSpawnArrow and aimed at target; onShootDone is passed through
    /// to the skin's animation call.
    /// </summary>
    public void SetShootAnimation(Transform target, Action onShootDone = null)
    {
        curSkin.SetTypingAnimation(AnimationName.SHOOT, transSpawnArrow, target, onShootDone);
    }

    private void SetName(string name)
    {
        txtName.text = name;
    }


    /// <summary>
    /// Unlike SetScore, this also makes the score label visible. For example, a score of 3 with the
    /// default step becomes 4.
    /// </summary>
    public void AddScore(int scoreAdd = 1)
    {
        txtScore.gameObject.SetActive(true);
        _score += scoreAdd;
        txtScore.text = _score.ToString();
    }

    public void SetTotalTime(int time)
    {
        _totalTime = time;
    }

    /// <summary>
    /// Swaps the background to the variant used for the local player.
    /// </summary>
    public void SetMineIcon()
    {
        bgMine.SetActive(true);
        bgDefault.SetActive(false);
    }



    public void SetReady()
    {
        goReady.SetActive(true);
        goNotReady.SetActive(false);
    }

    public void ShowScore()
    {
        txtScore.gameObject.SetActive(true);
    }

    public void SetNotReady()
    {
        goReady.SetActive(false);
        goNotReady.SetActive(true);
    }

    public void SetOwner()
    {
        key.SetActive(true);
    }

    public void HideOwner()
    {
        key.SetActive(false);
    }

    /// <summary>
    /// Hides both ready markers, so neither is shown.
    /// </summary>
    public void HideStatus()
    {
        goNotReady.SetActive(false);
        goReady.SetActive(false);
    }
}
