/*
 * Controller for the inventory screen, reachable through a static Instance. On start it closes the
 * room scene and hides loading. It then waits until InventoryManager has item data before opening
 * the first category type. It keeps two sets of lucky, strength and intelligence totals. The
 * default totals are summed from SkinManager.SkinUsers, and the current totals are summed from
 * InventoryManager.SkinInventoryCurrent. Their differences are shown in InventoryStatsItem rows 0,
 * 1 and 2. Cancel sends an equipment request and removes the inventory scene.
 */
using Brirovel.ClientSocket;
using Brirovel.Common.Enum;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIInventory : MonoBehaviour
{
    [HideInInspector]
    public static UIInventory Instance;

    public ItemInfo ItemInfoCurrent
    {
        get;
        set;
    }

    [SerializeField]
    private GameObject objInfoItem;
    [SerializeField]
    private GameObject objStatus;
    [SerializeField]
    private GameObject objCategory;
    [SerializeField]
    private GameObject objItemPanel;
    [SerializeField]
    private TextMeshProUGUI txtGold;
    [SerializeField]
    private TextMeshProUGUI txtStatus;

    [SerializeField]
    private Button btnCancel;
    [SerializeField]
    private Button btnReset;

    [Header("Script")]
    [SerializeField]
    private InventoryItemInfo inventoryItemInfo;

    public InventoryItemInfo InventoryItemInfo
    {
        get { return inventoryItemInfo; }
    }

    [SerializeField]
    private InventoryStatsItem statsItems;
    [SerializeField]
    private InventoryPopup inventoryPopup;
    [Header("List")]
    [SerializeField]
    private List<InventoryCategories> categories;
    [SerializeField]
    private List<InventoryCategoryType> categoryTypes;
    [SerializeField]
    private List<InventoryPreviewItem> previewItems;
    [SerializeField]
    private List<PartChange> partChanges;

    /// <summary>
    /// Holds default totals keyed by stats row: 0 for lucky, 1 for strength, 2 for intelligence.
    /// </summary>
    private Dictionary<int, int> _dicStatsDefault = new Dictionary<int, int>();
    public GameObject SelectedObj
    {
        get;
        set;
    }

    public int TotalStatsLuckyDefault
    {
        get;
        set;
    }
    public int TotalStatsStrengthDefault
    {
        get;
        set;
    }
    public int TotalStatsIntelligenceDefault
    {
        get;
        set;
    }
    public int TotalStatsLuckyCurrent
    {
        get;
        set;
    }
    public int TotalStatsStrengthCurrent
    {
        get;
        set;
    }
    public int TotalStatsIntelligenceCurrent
    {
        get;
        set;
    }

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    private void Start()
    {
        // Listeners and loading are set up before LoadData so the screen is interactive once data
        // arrives.
        Singleton<SceneBase>.Instance.RemoveScene("RoomUI");

        btnCancel.onClick.AddListener(OnClickCancel);
        btnReset.onClick.AddListener(OnClickReset);
        
        Singleton<LoadingManager>.Instance.Hide();

        LoadData();
    }

    public void LoadData()
    {
        // Clears the selection and totals and hides the info and status panels before the category
        // is rebuilt.
        ItemInfoCurrent = null;

        ResetStats();

        HideObjInfoItem();
        HideObjStatus();
        ShowGold();

        StartCoroutine(IE_SetUpData());
    }

    IEnumerator IE_SetUpData()
    {
        // Checks once per frame. If InventoryItemDatas stays empty, the coroutine keeps waiting
        // and no category is loaded.
        while (Singleton<InventoryManager>.Instance.InventoryItemDatas.Count == 0)
        {
            yield return null;
        }

        LoadTypeCategory();
    }

    public void LoadTypeCategory()
    {
        // All category types are deselected first, so only type 0 appears selected after loading.
        SetButtonCategoryTypeOff();
        categoryTypes[0].ShowSelected();
        categoryTypes[0].LoadCategory();
    }

    /// <summary>
    /// Applies each equipped skin: finds its item, shows it in the preview slot for its type, and
    /// loads the part mapped from its body position. Every equipped id must exist in
    /// InventoryClothesDatas, because Find returns null for a missing id and the next lines use the
    /// item.
    /// </summary>
    private void LoadCurrentSkin()
    {
        List<ItemInfo> listItemInfos = Singleton<InventoryManager>.Instance.InventoryClothesDatas;
        foreach (KeyValuePair<BodyPositionEnum, string> skin in Singleton<SkinManager>.Instance.SkinUsers)
        {
            ItemInfo itemInfo = listItemInfos.Find(x => x.itemId.Equals(skin.Value));

            int indexBodyPos = Singleton<InventoryManager>.Instance.ConvertBodyPosToIndex(skin.Key);

            ShowPreviewItem(itemInfo);

            partChanges[indexBodyPos].LoadPart(itemInfo.index, skin.Key, skin.Value);
        }
    }

    /// <summary>
    /// Same as LoadCurrentSkin, but restricted to the one body position. Nothing happens if
    /// SkinUsers has no entry for it.
    /// </summary>
    public void LoadPartDefault(BodyPositionEnum bodyPos)
    {
        List<ItemInfo> listItemInfos = Singleton<InventoryManager>.Instance.InventoryClothesDatas;

        foreach (KeyValuePair<BodyPositionEnum, string> skin in Singleton<SkinManager>.Instance.SkinUsers)
        {
            if (skin.Key == bodyPos)
            {
                ItemInfo itemInfo = listItemInfos.Find(x => x.itemId.Equals(skin.Value));

                int indexBodyPos = Singleton<InventoryManager>.Instance.ConvertBodyPosToIndex(skin.Key);

                ShowPreviewItem(itemInfo);

                partChanges[indexBodyPos].LoadPart(itemInfo.index, skin.Key, skin.Value);
            }
        }
    }

    /// <summary>
    /// Recomputes the default totals from the equipped skins and sets the current totals equal to
    /// them, so no difference is shown. Then it writes every row with no comparison.
    /// </summary>
    public void LoadStatsDefault()
    {
        ResetStats();
        _dicStatsDefault.Clear();

        List<ItemInfo> listItemInfos = Singleton<InventoryManager>.Instance.InventoryClothesDatas;

        foreach (KeyValuePair<BodyPositionEnum, string> skin in Singleton<SkinManager>.Instance.SkinUsers)
        {
            ItemInfo itemInfo = listItemInfos.Find(x => x.itemId.Equals(skin.Value));

            // A missing attribute leaves the out value null, and Convert.ToInt32 turns null into
            // 0. So an item without, say, ItemLuckyPoint adds nothing to the lucky total.
            itemInfo.customAttribute.TryGetValue("ItemLuckyPoint", out object luckyPoint);
            itemInfo.customAttribute.TryGetValue("ItemStrengthPoint", out object strengthPoint);
            itemInfo.customAttribute.TryGetValue("ItemIntelligencePoint", out object intelligencePoint);

            TotalStatsLuckyDefault += System.Convert.ToInt32(luckyPoint);
            TotalStatsStrengthDefault += System.Convert.ToInt32(strengthPoint);
            TotalStatsIntelligenceDefault += System.Convert.ToInt32(intelligencePoint);

            // The dictionary is filled inside the loop. With no equipped skins it stays empty, and
            // no row is refreshed.
            _dicStatsDefault[0] = TotalStatsLuckyDefault;
            _dicStatsDefault[1] = TotalStatsStrengthDefault;
            _dicStatsDefault[2] = TotalStatsIntelligenceDefault;
        }

        TotalStatsLuckyCurrent = TotalStatsLuckyDefault;
        TotalStatsStrengthCurrent = TotalStatsStrengthDefault;
        TotalStatsIntelligenceCurrent = TotalStatsIntelligenceDefault;

        foreach (KeyValuePair<int, int> kvp in _dicStatsDefault)
        {
            statsItems.Init(kvp.Key, kvp.Value);
        }
    }

    /// <summary>
    /// Recomputes only the default totals. The current totals, the dictionary and the panel are
    /// left untouched.
    /// </summary>
    public void LoadTotalStatsDefault()
    {
        TotalStatsLuckyDefault = 0;
        TotalStatsStrengthDefault = 0;
        TotalStatsIntelligenceDefault = 0;

        List<ItemInfo> listItemInfos = Singleton<InventoryManager>.Instance.InventoryClothesDatas;

        foreach (KeyValuePair<BodyPositionEnum, string> skin in Singleton<SkinManager>.Instance.SkinUsers)
        {
            ItemInfo itemInfo = listItemInfos.Find(x => x.itemId.Equals(skin.Value));

            itemInfo.customAttribute.TryGetValue("ItemLuckyPoint", out object luckyPoint);
            itemInfo.customAttribute.TryGetValue("ItemStrengthPoint", out object strengthPoint);
            itemInfo.customAttribute.TryGetValue("ItemIntelligencePoint", out object intelligencePoint);

            TotalStatsLuckyDefault += System.Convert.ToInt32(luckyPoint);
            TotalStatsStrengthDefault += System.Convert.ToInt32(strengthPoint);
            TotalStatsIntelligenceDefault += System.Convert.ToInt32(intelligencePoint);
        }
    }

    /// <summary>
    /// Sums the items in SkinInventoryCurrent, which is the outfit being tried on, into the current
    /// totals. Missing attributes count as 0.
    /// </summary>
    public void LoadTotalStatsCurrent()
    {
        TotalStatsLuckyCurrent = 0;
        TotalStatsStrengthCurrent = 0;
        TotalStatsIntelligenceCurrent = 0;

        List<ItemInfo> listItemInfos = Singleton<InventoryManager>.Instance.InventoryClothesDatas;

        foreach (KeyValuePair<BodyPositionEnum, string> skin in Singleton<InventoryManager>.Instance.SkinInventoryCurrent)
        {
            ItemInfo itemInfo = listItemInfos.Find(x => x.itemId.Equals(skin.Value));

            itemInfo.customAttribute.TryGetValue("ItemLuckyPoint", out object luckyPoint);
            itemInfo.customAttribute.TryGetValue("ItemStrengthPoint", out object strengthPoint);
            itemInfo.customAttribute.TryGetValue("ItemIntelligencePoint", out object intelligencePoint);

            TotalStatsLuckyCurrent += System.Convert.ToInt32(luckyPoint);
            TotalStatsStrengthCurrent += System.Convert.ToInt32(strengthPoint);
            TotalStatsIntelligenceCurrent += System.Convert.ToInt32(intelligencePoint);
        }
    }

    /// <summary>
    /// Returns the attribute dictionary of the item equipped at bodyPos. There must be an equipped
    /// item there that exists in InventoryClothesDatas.
    /// </summary>
    public Dictionary<string, object> GetStatsDefault(BodyPositionEnum bodyPos)
    {
        Singleton<SkinManager>.Instance.SkinUsers.TryGetValue(bodyPos, out string skinId);

        ItemInfo itemData = Singleton<InventoryManager>.Instance.InventoryClothesDatas.Find(x => x.itemId.Equals(skinId));

        return itemData.customAttribute;
    }

    /// <summary>
    /// Subtracts each default total from its current total and shows the absolute difference with a
    /// direction. For example, current lucky 12 against default 15 gives -3, so row 0 shows 12 with
    /// a down icon and 3.
    /// </summary>
    public void ComparetTotalStats()
    {
        int luckyResult = TotalStatsLuckyCurrent - TotalStatsLuckyDefault;
        int strengthResult = TotalStatsStrengthCurrent - TotalStatsStrengthDefault;
        int intelligenceResult = TotalStatsIntelligenceCurrent - TotalStatsIntelligenceDefault;

        // A zero difference passes statsCompare 0, which hides that row's comparison text and
        // icons.
        if (luckyResult != 0)
        {
            // Only a negative difference counts as down. Zero never reaches here.
            bool isUp = (luckyResult < 0 ? 0 : 1) == 1 ? true : false;
            UpdateStatsCompare(0, TotalStatsLuckyCurrent, Math.Abs(luckyResult), isUp);
        }
        else
        {
            UpdateStatsCompare(0, TotalStatsLuckyCurrent, 0);
        }

        if (strengthResult != 0)
        {
            bool isUp = (strengthResult < 0 ? 0 : 1) == 1 ? true : false;
            UpdateStatsCompare(1, TotalStatsStrengthCurrent, Math.Abs(strengthResult), isUp);
        }
        else
        {
            UpdateStatsCompare(1, TotalStatsStrengthCurrent, 0);
        }

        if (intelligenceResult != 0)
        {
            bool isUp = (intelligenceResult < 0 ? 0 : 1) == 1 ? true : false;
            UpdateStatsCompare(2, TotalStatsIntelligenceCurrent, Math.Abs(intelligenceResult), isUp);
        }
        else
        {
            UpdateStatsCompare(2, TotalStatsIntelligenceCurrent, 0);
        }
    }

    public void UpdateStatsCompare(int index, int stats, int statsCompare = 0, bool isUp = true)
    {
        statsItems.Init(index, stats, statsCompare, isUp);
    }

    /// <summary>
    /// Hides every preview. Then it calls SetDicSkin with SkinUsers against the current outfit and
    /// against SkinDefault, and reloads the equipped skins and default stats.
    /// </summary>
    public void ResetData()
    {
        foreach (var itemPreview in previewItems)
        {
            itemPreview.HideItem();
        }

        Singleton<SkinManager>.Instance.SetDicSkin(Singleton<SkinManager>.Instance.SkinUsers, Singleton<InventoryManager>.Instance.SkinInventoryCurrent);
        Singleton<SkinManager>.Instance.SetDicSkin(Singleton<SkinManager>.Instance.SkinUsers, Singleton<InventoryManager>.Instance.SkinDefault);

        LoadCurrentSkin();
        LoadStatsDefault();
    }

    /// <summary>
    /// Zeroes both sets of totals and empties the defaults dictionary, so later sums start from
    /// nothing.
    /// </summary>
    private void ResetStats()
    {
        TotalStatsLuckyDefault = 0;
        TotalStatsIntelligenceDefault = 0;
        TotalStatsStrengthDefault = 0;

        TotalStatsLuckyCurrent = 0;
        TotalStatsStrengthCurrent = 0;
        TotalStatsIntelligenceCurrent = 0;

        _dicStatsDefault.Clear();
    }

    public void SetButtonCategoryTypeOff()
    {
        foreach (var c in categoryTypes)
        {
            c.HideSelected();
        }
    }

    public void SetButtonCategoryOff()
    {
        foreach (var c in categoryTypes)
        {
            c.SetOffButtonCateogry();
        }
    }

    /// <summary>
    /// An item type whose value is 0 uses category 0 directly. Any other type is mapped through
    /// ConvertItemTypeToIndex.
    /// </summary>
    public void HideSelected(ItemInfo inventoryItemInfo, ItemType index)
    {
        int indexListCategory = (int)index == 0 ? (int)index : Singleton<InventoryManager>.Instance.ConvertItemTypeToIndex(index);

        categories[indexListCategory].HideObjSelected(inventoryItemInfo);
    }

    public void ShowObjInfoItem()
    {
        objInfoItem.SetActive(true);
    }

    public void HideObjInfoItem()
    {
        objInfoItem.SetActive(false);
    }

    /// <summary>
    /// Picks the preview slot from the item's type. itemData must not be null.
    /// </summary>
    public void ShowPreviewItem(ItemInfo itemData)
    {
        int indexTypeInventory = Singleton<InventoryManager>.Instance.ConvertTypeToIndexPos(itemData.itemType);

        previewItems[indexTypeInventory].ShowItem(itemData);
    }
    public void ShowObjItemPanel()
    {
        objItemPanel.SetActive(true);
    }

    public void HideObjItemPanel()
    {
        objItemPanel.SetActive(false);
    }

    public void ShowObjCategory()
    {
        objCategory.SetActive(true);
    }

    public void HideObjCategory()
    {
        objCategory.SetActive(false);
    }

    public void SetStatus(string text)
    {
        txtStatus.text = text;
    }

    public void ShowObjStatus()
    {
        objStatus.SetActive(true);
    }

    public void HideObjStatus()
    {
        objStatus.SetActive(false);
    }

    /// <summary>
    /// A zero balance is shown as formatted. Otherwise every comma in the formatted amount is
    /// replaced with a dot.
    /// </summary>
    private void ShowGold()
    {
        if (Singleton<Config>.Instance.Gold == 0)
        {
            txtGold.text = Utils.ConvertMoneyToString(Singleton<Config>.Instance.Gold);
        }
        else
        {
            txtGold.text = Utils.ConvertMoneyToString(Singleton<Config>.Instance.Gold).Replace(",", ".");
        }
    }

    public void SetPartDefault(BodyPositionEnum bodyPos, string itemId)
    {
        Singleton<InventoryManager>.Instance.SkinInventoryCurrent[bodyPos] = itemId;
    }

    /// <summary>
    /// With isDefault, itemID is ignored and the slot takes the equipped skin for bodyPos. If
    /// SkinUsers has no entry for bodyPos, SkinInventoryCurrent is left unchanged.
    /// </summary>
    public void SetSkinInventoryCurrent(BodyPositionEnum bodyPos, string itemID, bool isDefault = false)
    {
        if (isDefault)
        {
            foreach (KeyValuePair<BodyPositionEnum, string> skin in Singleton<SkinManager>.Instance.SkinUsers)
            {
                if (skin.Key == bodyPos)
                {
                    Singleton<InventoryManager>.Instance.SkinInventoryCurrent[bodyPos] = skin.Value;
                }
            }
        }
        else
        {
            Singleton<InventoryManager>.Instance.SkinInventoryCurrent[bodyPos] = itemID;
        }
    }

    /// <summary>
    /// Undoes any try-on. It resets the character parts through category 0, reloads the current
    /// category type without resetting its scroll, and clears the previews. It then calls
    /// SetDicSkin with SkinUsers against the current outfit before reapplying the equipped skins
    /// and default stats.
    /// </summary>
    private void OnClickReset()
    {
        ItemInfoCurrent = null;

        int indexCategory = Singleton<InventoryManager>.Instance.IndexCategory;
        int indexTypeCategory = Singleton<InventoryManager>.Instance.IndexTypeCategoryCurrent;

        categories[0].ResetPartCharacter();
        categories[indexCategory].IsResetScroll = false;
        categoryTypes[indexTypeCategory].LoadCategory();

        foreach (var c in previewItems)
        {
            c.HideItem();
        }

        Singleton<SkinManager>.Instance.SetDicSkin(Singleton<SkinManager>.Instance.SkinUsers, Singleton<InventoryManager>.Instance.SkinInventoryCurrent);

        LoadCurrentSkin();
        LoadStatsDefault();
        HideObjInfoItem();
    }

    private void OnClickCancel()
    {
        // The equipment request is sent before the scene is removed and the shared UI is shown
        // again.
        UserSocketClient.SendCharacterEquipmentRequest();
        Singleton<SceneBase>.Instance.RemoveScene("Inventory");
        Singleton<Config>.Instance.SetNotUseKeyCode();

        UIGlobal.Instance.ShowUIAll();
    }
}
