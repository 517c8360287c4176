/*
 * Holds the player's inventory as parsed from a server response and sorts it into lists by
 * category and body slot for the UI. HandleGetInventoryList deserializes the JSON, clears the
 * lists and replaces InventoryItemDatas. FilterData then buckets and sorts the items, and
 * ConvertItemsData indexes clothes by itemId in DicItemDatas. Helpers map enum values and ticket
 * indices to zero-based image slots, and the constants hold the stat keys read from
 * customAttribute, shop messages and colours for stat changes.
 */
using Brirovel.Common.Enum;
using Newtonsoft.Json;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class InventoryManager : Singleton<InventoryManager>
{
    private delegate void Handle(UnityWebRequest webdata);
    public List<ItemInfo> AllTickets { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> InventoryItemDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> InventoryCharacterDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> InventoryBalloonDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> InventoryClothesDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> InventoryHeadDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> InventoryUpperBodyDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> InventoryLowerBodyDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> InventoryFootDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> InventoryTicketDatas { get; set; } = new List<ItemInfo>();
    /// <summary>
    /// Not cleared by ClearData, so entries from earlier responses stay. Ids that come back again
    /// are overwritten by ConvertItemsData.
    /// </summary>
    public Dictionary<string, ItemInfo> DicItemDatas { get; set; } = new Dictionary<string, ItemInfo>();
    public Dictionary<BodyPositionEnum, string> SkinInventoryCurrent { get; set; } = new Dictionary<BodyPositionEnum, string>();
    public Dictionary<BodyPositionEnum, string> SkinDefault { get; set; } = new Dictionary<BodyPositionEnum, string>();

    /// <summary>
    /// These are the keys looked up in ItemInfo.customAttribute by the stat display.
    /// </summary>
    public const string STATS_LUCKY = "ItemLuckyPoint";
    public const string STATS_INTELLIGENCE = "ItemIntelligencePoint";
    public const string STATS_STRENGTH = "ItemStrengthPoint";
    public const string STATS_RELIABILITY = "ItemReliabilityPoint";

    public const string CONFIRM_BUY = "Bạn có muốn mua vật phẩm này không?";
    public const string CAN_NOT_BUY = "Bạn không đủ vàng để mua";
    public const string BUY_SUCCESS = "Bạn đã mua thành công!";
    public const string BUY_ERROR = "Mua thất bại. Vui lòng kiểm tra lại!";
    public const string NOT_BUY = "Vật phẩm tạm thời chưa mở bán bạn quay lại sau nhé!";
    public const string BUY_ALL = "Bạn đã mua hết vật phẩm trong cửa hàng";
    public const string AMOUNT = "Số lượng: ";

    /// <summary>
    /// Unity colours take components from 0 to 1, so byte values are divided by 255.
    /// </summary>
    public static Color COLOR_UP = new Color(80f / 255f, 213f / 255f, 0, 1);
    public static Color COLOR_DOWN = new Color(254f / 255f, 119f / 255f, 127f / 255f, 1);


    public int IndexCategory { get; set; }
    public int IndexTypeCategoryCurrent { get; set; }

    /// <summary>
    /// FilterData only appends, so it relies on ClearData having emptied the lists first. A clothes
    /// item goes into InventoryClothesDatas and also into its slot list, except a TICKET type,
    /// which stays only in the clothes list. Under Other, only tickets are kept, and anything else
    /// stays only in InventoryItemDatas.
    /// </summary>
    private void FilterData()
    {
        foreach (var inventory in InventoryItemDatas)
        {
            switch (inventory.categoryType)
            {
                case CategoryType.Character:
                    InventoryCharacterDatas.Add(inventory);
                    break;

                case CategoryType.Balloon:
                    InventoryBalloonDatas.Add(inventory);
                    break;

                case CategoryType.Clothes:
                    InventoryClothesDatas.Add(inventory);
                    {
                        switch (inventory.itemType)
                        {
                            case ItemType.TICKET:
                                break;
                            case ItemType.HEAD:
                                InventoryHeadDatas.Add(inventory);
                                break;

                            case ItemType.UPPER_BODY:
                                InventoryUpperBodyDatas.Add(inventory);
                                break;

                            case ItemType.LOWER_BODY:
                                InventoryLowerBodyDatas.Add(inventory);
                                break;

                            case ItemType.FOOT:
                                InventoryFootDatas.Add(inventory);
                                break;
                        }
                        // This break ends the outer Clothes case, after the inner switch over item
                        // types.
                        break;
                    }
                case CategoryType.Other:
                    {
                        if (inventory.itemType == ItemType.TICKET)
                        {
                            InventoryTicketDatas.Add(inventory);
                        }
                        break;
                    }
            }
        }

        // Sorting runs once after all items are bucketed.
        SortIndex();
    }

    /// <summary>
    /// Takes the first four entries of each slot list, which are the lowest indices after
    /// SortIndex, giving 16 items. Each slot list needs at least four entries, or the indexer
    /// throws. OrderBy is stable, so items of the same type keep their index order.
    /// </summary>
    public List<ItemInfo> GetDefaultItemDatas()
    {
        var itemDatas = new List<ItemInfo>();
        for (var i = 0; i < 4; i++)
        {
            itemDatas.Add(InventoryHeadDatas[i]);
            itemDatas.Add(InventoryUpperBodyDatas[i]);
            itemDatas.Add(InventoryLowerBodyDatas[i]);
            itemDatas.Add(InventoryFootDatas[i]);
        }
        return itemDatas.OrderBy(x => x.itemType).ToList();
    }

    /// <summary>
    /// Each list is replaced by a new sorted list. Code still holding a reference to the old list
    /// keeps the unsorted contents. Clothes are ordered by index and then by type.
    /// </summary>
    private void SortIndex()
    {
        InventoryHeadDatas = InventoryHeadDatas.OrderBy(x => x.index).ToList();
        InventoryUpperBodyDatas = InventoryUpperBodyDatas.OrderBy(x => x.index).ToList();
        InventoryLowerBodyDatas = InventoryLowerBodyDatas.OrderBy(x => x.index).ToList();
        InventoryFootDatas = InventoryFootDatas.OrderBy(x => x.index).ToList();
        InventoryClothesDatas = InventoryClothesDatas.OrderBy(x => x.index).ThenBy(x => x.itemType).ToList();
        InventoryTicketDatas = InventoryTicketDatas.OrderBy(x => x.index).ToList();
    }

    /// <summary>
    /// Only the contents of the current lists are cleared. AllTickets and DicItemDatas are left
    /// untouched.
    /// </summary>
    public void ClearData()
    {
        InventoryItemDatas.Clear();
        InventoryCharacterDatas.Clear();
        InventoryBalloonDatas.Clear();
        InventoryClothesDatas.Clear();
        InventoryHeadDatas.Clear();
        InventoryUpperBodyDatas.Clear();
        InventoryLowerBodyDatas.Clear();
        InventoryFootDatas.Clear();
        InventoryTicketDatas.Clear();
    }

    /// <summary>
    /// Only clothes are indexed by itemId, and a duplicate id keeps the last item seen.
    /// </summary>
    private void ConvertItemsData()
    {
        foreach (var item in InventoryClothesDatas)
        {
            DicItemDatas[item.itemId] = item;
        }
    }
    /// <summary>
    /// Item type value 1 maps to slot 0, and the next helper subtracts 2 so type value 2 maps to 0.
    /// A body position value of 1 maps to 0.
    /// </summary>
    public int ConvertItemTypeToIndex(ItemType itemType) { return (int)itemType - 1; }
    public int ConvertTypeToIndexPos(ItemType itemType) { return (int)itemType - 2; }
    public int ConvertBodyPosToIndex(BodyPositionEnum bodyPos) { return (int)bodyPos -1; }
    /// <summary>
    /// Ticket indices start at 101, so 101 maps to sprite slot 0.
    /// </summary>
    public int ConvertTiketToIndex(int index) { return index - 101; }

    /// <summary>
    /// The old lists are cleared before InventoryItemDatas is replaced by the parsed list, so
    /// FilterData rebuilds every bucket from this response only.
    /// </summary>
    public void HandleGetInventoryList(string response)
    {
        DataListAPI<ItemInfo> itemsInfo = JsonConvert.DeserializeObject<DataListAPI<ItemInfo>>(response);
        ClearData();
        InventoryItemDatas = itemsInfo.data;
        FilterData();
        ConvertItemsData();
    }
    
}
