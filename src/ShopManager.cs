/*
 * Central store for shop items received from the server. HandleDataShopItem parses a JSON list and
 * clears the old lists. FilterData then splits the items by category, splits clothes further by
 * body-part type and sorts them, and ConvertItemsData indexes clothes by itemId. Other code reads
 * these lists, turns enum values into zero-based indexes here, and passes purchase results on to
 * UIShop.
 */
using Brirovel.Common.Enum;
using Newtonsoft.Json;
using Shop;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class ShopManager : Singleton<ShopManager>
{
    public static string STATS_LUCKY = "ItemLuckyPoint";
    public static string STATS_INTELLIGENCE = "ItemIntelligencePoint";
    public static string STATS_STRENGTH = "ItemStrengthPoint";
    public static string STATS_RELIABILITY = "ItemReliabilityPoint";

    /// <summary>
    /// User-facing texts kept together; ShopCategoryType passes NOT_BUY to UIShop.SetStatus.
    /// </summary>
    public static string CONFIRM_BUY = "Bạn có muốn mua vật phẩm này không?";
    public static string CAN_NOT_BUY = "Bạn không đủ vàng để mua";
    public static string BUY_SUCCESS = "Bạn đã mua thành công!";
    public static string BUY_ERROR = "Mua thất bại. Vui lòng kiểm tra lại!";
    public static string NOT_BUY = "Vật phẩm tạm thời chưa mở bán bạn quay lại sau nhé!";
    public static string BUY_ALL = "Bạn đã mua hết vật phẩm trong cửa hàng";

    /// <summary>
    /// Comparison colours ShopStatsItem gives to the up and down stat texts, built from 0–255
    /// channel values.
    /// </summary>
    public static Color COLOR_UP = new Color(80.0f / 255, 213.0f / 255, 0.0f / 255, 1);
    public static Color COLOR_DOWN = new Color(254.0f / 255, 119.0f / 255, 127.0f / 255, 1);

    private delegate void Handle(UnityWebRequest webDataResult);

    public List<ItemInfo> ShopItemDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> ShopCharacterDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> ShopBalloonDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> ShopClothesDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> ShopHeadDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> ShopUpperBodyDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> ShopLowerBodyDatas { get; set; } = new List<ItemInfo>();
    public List<ItemInfo> ShopFootDatas { get; set; } = new List<ItemInfo>();
    public Dictionary<string, ItemInfo> DicItemDatas { get; set; } = new Dictionary<string, ItemInfo>();
    public Dictionary<BodyPositionEnum, string> SkinShopCurrent { get; set; } = new Dictionary<BodyPositionEnum, string>();
    public int IndexCategory { get; set; }
    public int IndexTypeCategoryCurrent { get; set; }
    /// <summary>
    /// Set only at the end of HandleDataShopItem, after the lists and the dictionary have been
    /// rebuilt.
    /// </summary>
    public bool IsReceivedShopData { get; set; } = false;

    /// <summary>
    /// Appends without clearing, so ClearData must run first. Categories other than Character,
    /// Balloon and Clothes are dropped, and clothes of type TICKET or any unlisted type go only
    /// into ShopClothesDatas.
    /// </summary>
    private void FilterData()
    {
        foreach (ItemInfo itemInfo in ShopItemDatas)
        {
            switch (itemInfo.categoryType)
            {
                case CategoryType.Character:
                    ShopCharacterDatas.Add(itemInfo);
                    break;
                case CategoryType.Balloon:
                    ShopBalloonDatas.Add(itemInfo);
                    break;
                case CategoryType.Clothes:
                    ShopClothesDatas.Add(itemInfo);
                    switch (itemInfo.itemType)
                    {
                        case ItemType.TICKET:
                            break;
                        case ItemType.HEAD:
                            ShopHeadDatas.Add(itemInfo);
                            break;
                        case ItemType.UPPER_BODY:
                            ShopUpperBodyDatas.Add(itemInfo);
                            break;
                        case ItemType.LOWER_BODY:
                            ShopLowerBodyDatas.Add(itemInfo);
                            break;
                        case ItemType.FOOT:
                            ShopFootDatas.Add(itemInfo);
                            break;
                    }
                    break;
            }
        }
        SortIndex();
    }


    /// <summary>
    /// Takes the first four head, upper-body, lower-body and foot items, which after SortIndex are
    /// the four lowest index values, and returns 16 items ordered by itemType. OrderBy is stable,
    /// so index order holds within each type. Throws if any of the four lists has fewer than four
    /// items.
    /// </summary>
    public List<ItemInfo> GetDefaultItemDatas()
    {
        List<ItemInfo> lstItem = new List<ItemInfo>();
        for (int i = 0; i < 4; i++)
        {
            lstItem.Add(ShopHeadDatas[i]);
            lstItem.Add(ShopUpperBodyDatas[i]);
            lstItem.Add(ShopLowerBodyDatas[i]);
            lstItem.Add(ShopFootDatas[i]);
        }
        return lstItem.OrderBy(x => x.itemType).ToList();
    }

    private void SortIndex()
    {
        ShopHeadDatas = ShopHeadDatas.OrderBy(x => x.index).ToList();
        ShopUpperBodyDatas = ShopUpperBodyDatas.OrderBy(x => x.index).ToList();
        ShopLowerBodyDatas = ShopLowerBodyDatas.OrderBy(x => x.index).ToList();
        ShopFootDatas = ShopFootDatas.OrderBy(x => x.index).ToList();
        // The second OrderBy becomes the primary key, and because the sort is stable the earlier
        // index order is kept within each itemType.
        ShopClothesDatas = ShopClothesDatas.OrderBy(x => x.index).OrderBy(x => x.itemType).ToList();
    }

    private void ClearData()
    {
        // DicItemDatas is not emptied here; ConvertItemsData overwrites its entries by key.
        ShopItemDatas.Clear();
        ShopCharacterDatas.Clear();
        ShopBalloonDatas.Clear();
        ShopClothesDatas.Clear();
        ShopHeadDatas.Clear();
        ShopUpperBodyDatas.Clear();
        ShopLowerBodyDatas.Clear();
        ShopFootDatas.Clear();
    }

    private void ConvertItemsData()
    {        
        foreach(ItemInfo item in ShopClothesDatas)
        {
            // Assigning through the indexer rather than Add means a duplicate itemId keeps the
            // last item instead of throwing.
            DicItemDatas[item.itemId] = item;
        }
    }

    public int ConvertItemTypeToIndex(ItemType itemType)
    {
        // Enum value minus one, so a type whose value is 1 maps to index 0; ShopPreviewItem uses
        // this to choose an image list.
        return (int)itemType - 1;
    }
    
    public int ConvertTypeToIndexPos(ItemType itemType)
    {
        // Offsets by two rather than one, so the type whose value is 2 maps to index 0.
        return (int)itemType - 2;
    }

    public int ConvertBodyPosToIndex(BodyPositionEnum bodyPos)
    {
        return (int) bodyPos - 1;
    }

    public void HandleDataShopItem(string response)
    {
        DataListAPI<ItemInfo> itemInfoList = JsonConvert.DeserializeObject<DataListAPI<ItemInfo>>(response);

        // Order matters: ClearData empties the old lists before ShopItemDatas is replaced,
        // FilterData fills and sorts the emptied lists, and only then does ConvertItemsData read
        // the sorted clothes list.
        ClearData();
        ShopItemDatas = itemInfoList.data;
        FilterData();
        ConvertItemsData();

        IsReceivedShopData = true;
    }

    public void HandleAfterBuyItem(string res)
    {
        DataAPI<int> data = JsonConvert.DeserializeObject<DataAPI<int>>(res);
        UIShop.Instance.HandleBoughtItem(data.data);
    }
}
