/*
 * Avatar card for a viewer. Init sets the name, picks the own-player or default background, shows
 * the key object and applies skins. ChangeSkin gets the head, upper body, lower body and foot item
 * ids, then scans ShopManager's item dictionary for matching keys. Each match is loaded into the
 * PartChange slot for its body position.
 */
using Brirovel.Common.Enum;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MathBattleViewer : MonoBehaviour
{
    public void Init(Dictionary<BodyPositionEnum, String> characterEquipments, string playerName, bool isMine)
    {
        txtName.text = playerName;
        ChangeSkin(characterEquipments);

        bgDefault.gameObject.SetActive(!isMine);
        bgMine.gameObject.SetActive(isMine);
        key.gameObject.SetActive(true);
    }
    public void ChangeSkin(Dictionary<BodyPositionEnum, String> characterEquipments)
    {
        
        // A missing position leaves a null id, which Equals never matches, so that part keeps its
        // current look.
        characterEquipments.TryGetValue(BodyPositionEnum.HEAD, out string skinHead);
        characterEquipments.TryGetValue(BodyPositionEnum.UPPER_BODY, out string skinBody);
        characterEquipments.TryGetValue(BodyPositionEnum.LOWER_BODY, out string skinLowerBody);
        characterEquipments.TryGetValue(BodyPositionEnum.FOOT, out string skinFoot);
        foreach (KeyValuePair<string, ItemInfo> itemData in ShopManager.Instance.DicItemDatas)
        {
            if (itemData.Key.Equals(skinHead) || itemData.Key.Equals(skinBody) ||
                itemData.Key.Equals(skinLowerBody) ||
                itemData.Key.Equals(skinFoot))
            {
                BodyPositionEnum position = SkinManager.Instance.ConvertItemTypeToBodyPos(itemData.Value.itemType);
                ChangePart(position, itemData.Value);
            }
        }
    }

    public void ChangePart(BodyPositionEnum position, ItemInfo itemInfo)
    {
        // Slots are indexed by enum value minus one. For example, a position with value 2 loads
        // into shopPartChange[1], so the list order must follow the enum.
        int index = (int)position - 1;
        var itemData = itemInfo;
        shopPartChange[index].LoadPart(itemData.index, position, itemData.itemId);
    }

    [SerializeField]
    private GameObject bgDefault;
    [SerializeField]
    private GameObject bgMine;
    [SerializeField]
    private TextMeshPro txtName;

    [SerializeField]
    private GameObject key;

    [SerializeField]
    private List<PartChange> shopPartChange;
}
