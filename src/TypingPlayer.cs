/*
 * Drives one seat's avatar in the typing game: the name and score labels, the ready and owner
 * badges, the "mine" background and the avatar's clothing. Init stores the index and name and then
 * dresses the avatar. It does this by matching the ids of equipped items against the shop's item
 * table and loading each match into a part slot. SetScore overwrites the score, while AddScore
 * adds to it and reveals the label. Shooting is handed to the skin, which animates from the arrow
 * spawn point toward a target.
 */
using System.Collections.Generic;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;

public class TypingPlayer : MonoBehaviour
{
    [SerializeField] private Transform transSpawnArrow;
    [SerializeField] private TextMeshPro txtName;
    [SerializeField] private TextMeshPro txtScore;
    [SerializeField] private GameObject bgDefault;
    [SerializeField] private GameObject bgMine;
    [SerializeField] private GameObject goNotReady;
    [SerializeField] private GameObject goReady;
    [SerializeField] private GameObject key;
    [SerializeField] private PlayerSkin curSkin;
    [SerializeField] private List<PartChange> shopPartChange;
    public int Index { get; set; }
    /// <summary>
    /// _score is the only score store. Score exposes it read-only, and both score methods keep the
    /// label in step with it.
    /// </summary>
    private int _score;
    public int Score => _score;
    public bool IsReady { get; set; }
    public string PlayerName { get; private set; }

    public void Init(int index, Dictionary<BodyPositionEnum, string> characterEquipments, string playerName, bool isRoomOwner)
    {
        Index = index;
        PlayerName = playerName;
        SetName(playerName);
        ChangeSkin(characterEquipments);
        Debug.LogError("init sucess");
    }

    public void SetScore(int score)
    {
        _score = score;
        txtScore.text = score.ToString();
    }

    public void ChangeSkin(Dictionary<BodyPositionEnum, string> characterEquipments)
    {
        // TryGetValue leaves a slot's id null when it is missing. Equals(null) is false for any
        // shop key, so an empty slot matches nothing and keeps its current part.
        characterEquipments.TryGetValue(BodyPositionEnum.HEAD, out string head);
        characterEquipments.TryGetValue(BodyPositionEnum.UPPER_BODY, out string upperBody);
        characterEquipments.TryGetValue(BodyPositionEnum.LOWER_BODY, out string lowerBody);
        characterEquipments.TryGetValue(BodyPositionEnum.FOOT, out string foot);

        foreach (var item in Singleton<ShopManager>.Instance.DicItemDatas)
        {
            if (item.Key.Equals(head) || item.Key.Equals(upperBody) || item.Key.Equals(lowerBody) || item.Key.Equals(foot))
            {
                // The body position comes from the matched item's own type, not from the slot it
                // was equipped in.
                var bodyPos = Singleton<SkinManager>.Instance.ConvertItemTypeToBodyPos(item.Value.itemType);
                ChangePart(bodyPos, item.Value);
            }
        }
    }

    public void ChangePart(BodyPositionEnum position, ItemInfo itemInfo)
    {
        // shopPartChange is indexed by the enum value minus one, so the list order must follow
        // BodyPositionEnum. For example, an enum value of 1 loads into element 0.
        int index = (int)position - 1;
        var item = itemInfo;
        shopPartChange[index].LoadPart(item.index, position, item.itemId);
    }

    public void SetShootAnimation(Transform target, System.Action onShootDone = null)
    {
        curSkin.SetTypingAnimation(AnimationName.SHOOT, transSpawnArrow, target, onShootDone);
    }

    public void SetName(string name)
    {
        txtName.text = name;
    }

    /// <summary>
    /// With the default argument, each call adds one point.
    /// </summary>
    public void AddScore(int scoreAdd = 1)
    {
        txtScore.gameObject.SetActive(true);
        _score += scoreAdd;
        txtScore.text = _score.ToString();
    }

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

    public void HideStatus()
    {
        goNotReady.SetActive(false);
        goReady.SetActive(false);
    }

    /// <summary>
    /// Hides the default background, the owner key, the not-ready badge and the name label for
    /// offline play. The score label and ready badge are left as they are.
    /// </summary>
    public void HideUIOffline()
    {
        bgDefault.SetActive(false);
        bgDefault.SetActive(false);
        key.SetActive(false);
        goNotReady.SetActive(false);
        txtName.gameObject.SetActive(false);
    }
}
