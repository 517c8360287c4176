/*
 * Serializable shop item record, filled from JSON by ShopManager and grouped there by categoryType
 * and itemType.
 */
using Brirovel.Common.Enum;
using System.Collections.Generic;

[System.Serializable]
public class ItemInfo
{
    public string id;
    public string itemId;
    public string name;
    public string description;
    public string functionDescription;
    /// <summary>
    /// Nullable, so a missing value stays null rather than becoming zero.
    /// </summary>
    public long? gold;
    /// <summary>
    /// Orders items within each type list and selects the item's sprite in ShopPreviewItem.
    /// </summary>
    public int index;
    public CategoryType categoryType;
    public ItemType itemType;
    public ItemTier itemTier;
    public bool received;
    public bool isHot;
    public bool isNew;
    public string receivedDate;
    public string clothesSetName;
    public int level;
    public int? amount;
    public Dictionary<string, object> customAttribute = new Dictionary<string, object>();
    public List<ItemSourceEnum> itemSources;
}
