/*
 * Tracks clothing item ids by body position: the local user's worn items, plus a map for each
 * player. Helpers build position-to-id maps from equipment lists, copy entries between maps, and
 * convert item types to body positions.
 */
using Brirovel.Common.Enum;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FittingUser
{
    public string itemId;
    public ItemInfo item;
    public BodyPositionEnum position;
}
public class SkinManager : Singleton<SkinManager>
{
    public List<FittingUser> EquipmentUsers { get; set; } = new List<FittingUser>();
    public Dictionary<BodyPositionEnum, string> SkinUsers { get; set; } = new Dictionary<BodyPositionEnum, string>();

    public Dictionary<string, Dictionary<BodyPositionEnum, string>> DicSkinPlayer { get; set; } = new Dictionary<string, Dictionary<BodyPositionEnum, string>>();
    public void InitSkinUser()
    {
        foreach (var itemSkin in EquipmentUsers)
        {
            // A later entry with the same position overwrites an earlier one.
            SkinUsers[itemSkin.position] = itemSkin.itemId;
        }
    }
    public Dictionary<BodyPositionEnum, string> GetSkinPlayer(List<FittingUser> fittingUsers)
    {
        Dictionary<BodyPositionEnum, string> dicData = new Dictionary<BodyPositionEnum, string>();
        foreach (var itemSkin in fittingUsers)
        {
            // Same rule as InitSkinUser, where the last entry for each position wins. An empty
            // list gives an empty map.
            dicData[itemSkin.position] = itemSkin.itemId;
        }
        return dicData;
    }
    public void SetDicSkin(Dictionary<BodyPositionEnum, string> dicData, Dictionary<BodyPositionEnum, string> dicSet)
    {
        foreach (var item in dicData)
        {
            // Keys from dicData are added or overwritten, and keys found only in dicSet are kept.
            dicSet[item.Key] = item.Value;
        }
    }
    public BodyPositionEnum ConvertItemTypeToBodyPos(ItemType itemType)
    {
        // Any type other than the four clothing types gives NONE.
        return itemType switch
        {
            ItemType.HEAD => BodyPositionEnum.HEAD,
            ItemType.UPPER_BODY => BodyPositionEnum.UPPER_BODY,
            ItemType.LOWER_BODY => BodyPositionEnum.LOWER_BODY,
            ItemType.FOOT => BodyPositionEnum.FOOT,
            _ => BodyPositionEnum.NONE,
        };
    }
    public void SetPartSkin(BodyPositionEnum bodypositionCurrent, string itemIdCurrent)
    {
        SkinUsers[bodypositionCurrent] = itemIdCurrent;
    }

}
