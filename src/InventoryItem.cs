/*
 * One cell in the inventory grid, built by InventoryCategories through Init for clothes or
 * InitTicket for tickets. Init fills name, sprite, tier background, type icon and stat labels and
 * keeps the PartChange the cell drives; InitTicket shows the ticket sprite and amount instead. A
 * pointer press toggles selection: clothes load their part onto the character and refresh stat
 * totals in UIInventory, while tickets only toggle the highlight and info panel. ShowObjSelected
 * records the highlight in UIInventory.SelectedObj so other views can hide it.
 */
using System;
using System.Collections.Generic;
using Brirovel.Common.Enum;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] private TMPro.TextMeshProUGUI txtName;
    [SerializeField] private TMPro.TextMeshProUGUI txtAmountTicket;
    [SerializeField] private TMPro.TextMeshProUGUI txtGold;
    [SerializeField] private TMPro.TextMeshProUGUI txtSilver;
    [SerializeField] private TMPro.TextMeshProUGUI txtStatsLucky;
    [SerializeField] private TMPro.TextMeshProUGUI txtStatsStrength;
    [SerializeField] private TMPro.TextMeshProUGUI txtStatsIntelligence;
    [SerializeField] private TMPro.TextMeshProUGUI txtStatsReliability;
    [Header("GameObject")]
    [SerializeField] private GameObject objSelected;
    [SerializeField] private GameObject objAmount;
    [SerializeField] private GameObject objStats;
    [Header("Button")]
    [SerializeField] private Button btnChangeItem;
    [Header("Image Item")]
    [SerializeField] private Image imgItemClothes;
    [SerializeField] private Image imgItemTicket;
    [SerializeField] private Common.ListImage imgItems;
    [Header("List Object")]
    [SerializeField] private List<GameObject> icons = new List<GameObject>();
    [SerializeField] private List<GameObject> backGrounds = new List<GameObject>();
    
    private ItemInfo _itemData;
    /// <summary>
    /// Set only by Init; InitTicket leaves it as it was.
    /// </summary>
    private PartChange _inventoryPart;
    private int _index;
    /// <summary>
    /// Tab type the cell was spawned under (NONE for the combined list), passed to
    /// UIInventory.HideSelected; the item's own type is in ItemData.
    /// </summary>
    private ItemType _itemType;
    private int _statsLucky;
    private int _statsStrength;
    private int _statsIntelligence;
    private int _statsReliability;
    /// <summary>
    /// Flipped by each press; InventoryCategories.HideObjSelected clears it on the other cells.
    /// </summary>
    public bool IsSelected { get; set; } = false;
    public ItemInfo ItemData => _itemData;
    // Start is called before the first frame update
    void Start()
    {
    }

    public void Init(ItemInfo itemData, PartChange inventoryPartChange, ItemType itemType)
    {
        ShowObjStats();
        HideObjAmount();
        // The item's type picks both the sprite group and the icon, and itemData.index picks the
        // sprite within the group.
        var indexItemType = Singleton<InventoryManager>.Instance.ConvertItemTypeToIndex(itemData.itemType);
        imgItemClothes.sprite = imgItems.ImgShopItems[indexItemType].img[itemData.index];
        txtName.text = itemData.name;
        // The tier's numeric value indexes backGrounds directly, so the list order must follow the
        // tier order.
        SetBackground((int)itemData.itemTier);
        SetIcon(indexItemType);
        SetStats(itemData.customAttribute);
        _itemData = itemData;
        _inventoryPart = inventoryPartChange;
        _index = itemData.index;
        _itemType = itemType;
    }

    public void InitTicket(ItemInfo itemData, ItemType itemType)
    {
        HideObjStats();
        SetImgTicket();
        var indexItemType = Singleton<InventoryManager>.Instance.ConvertItemTypeToIndex(itemData.itemType);
        // Ticket sprites use an index converted by ConvertTiketToIndex rather than itemData.index
        // itself.
        var indexItemTicket = Singleton<InventoryManager>.Instance.ConvertTiketToIndex(itemData.index);
        imgItemTicket.sprite = imgItems.ImgShopItems[indexItemType].img[indexItemTicket];
        txtName.text = itemData.name;
        SetBackground((int)itemData.itemTier);
        SetIcon(indexItemType);
        SetAmount(itemData.amount);
        _itemData = itemData;
        _index = itemData.index;
        _itemType = itemType;
    }

    void SetStats(Dictionary<string, object> customAttribute)
    {
        // A missing key leaves the value null; Convert.ToInt32 turns null into 0, and that stat's
        // label is hidden rather than showing 0.
        customAttribute.TryGetValue("ItemLuckyPoint", out var luckyPoint);
        customAttribute.TryGetValue("ItemStrengthPoint", out var strengthPoint);
        customAttribute.TryGetValue("ItemIntelligencePoint", out var intelligencePoint);
        customAttribute.TryGetValue("ItemReliabilityPoint", out var reliabilityPoint);

        _statsLucky = Convert.ToInt32(luckyPoint);
        _statsStrength = Convert.ToInt32(strengthPoint);
        _statsIntelligence = Convert.ToInt32(intelligencePoint);
        _statsReliability = Convert.ToInt32(reliabilityPoint);
        if (luckyPoint != null)
        {
            txtStatsLucky.text = luckyPoint.ToString();
        }
        else
        {
            txtStatsLucky.gameObject.SetActive(false);
        }
        if (strengthPoint != null)
        {
            txtStatsStrength.text = strengthPoint.ToString();
        }
        else
        {
            txtStatsStrength.gameObject.SetActive(false);
        }
        if (intelligencePoint != null)
        {
            txtStatsIntelligence.text = intelligencePoint.ToString();
        }
        else
        {
            txtStatsIntelligence.gameObject.SetActive(false);
        }
        if (reliabilityPoint != null)
        {
            txtStatsReliability.text = reliabilityPoint.ToString();
        }
        else
        {
            txtStatsReliability.gameObject.SetActive(false);
        }
    }

    void SetBackground(int tier)
    {
        foreach (var background in backGrounds)
        {
            background.SetActive(false);
        }
        // Hide all, then show one, so a single background stays active; a tier outside the list
        // throws.
        backGrounds[tier].SetActive(true);
    }

    /// <summary>
    /// For lucky, strength and intelligence, passes the current total plus the absolute difference
    /// from the default total, with isNega true when the difference is zero or positive; current 12
    /// and default 15 pass 3 and false.
    /// </summary>
    void CompareStats()
    {
        var deltaLucky = UIInventory.Instance.TotalStatsLuckyCurrent - UIInventory.Instance.TotalStatsLuckyDefault;
        var deltaStrength = UIInventory.Instance.TotalStatsStrengthCurrent - UIInventory.Instance.TotalStatsStrengthDefault;
        var deltaIntelligence = UIInventory.Instance.TotalStatsIntelligenceCurrent - UIInventory.Instance.TotalStatsIntelligenceDefault;
        
        if (deltaLucky != 0)
        {
            var isNega = deltaLucky < 0 ? false : true;
            UIInventory.Instance.UpdateStatsCompare(0, UIInventory.Instance.TotalStatsLuckyCurrent,
                Math.Abs(deltaLucky), isNega);
        }
        else
        {
            UIInventory.Instance.UpdateStatsCompare(0, UIInventory.Instance.TotalStatsLuckyCurrent, 0,
                true);
        }
        if (deltaStrength != 0)
        {
            var isNega = deltaStrength < 0 ? false : true;
            UIInventory.Instance.UpdateStatsCompare(1, UIInventory.Instance.TotalStatsStrengthCurrent,
                Math.Abs(deltaStrength), isNega);
        }
        else
        {
            UIInventory.Instance.UpdateStatsCompare(1, UIInventory.Instance.TotalStatsStrengthCurrent, 0,
                true);
        }
        if (deltaIntelligence != 0)
        {
            var isNega = deltaIntelligence < 0 ? false : true;
            UIInventory.Instance.UpdateStatsCompare(2, UIInventory.Instance.TotalStatsIntelligenceCurrent,
                Math.Abs(deltaIntelligence), isNega);
        }
        else
        {
            UIInventory.Instance.UpdateStatsCompare(2, UIInventory.Instance.TotalStatsIntelligenceCurrent, 0,
                true);
        }
    }
    void SetIcon(int indexItemType)
    {
        foreach (var icon in icons)
        {
            icon.SetActive(false);
        }
        // Same hide-all-then-show-one pattern as SetBackground, indexed by the item type index.
        icons[indexItemType].SetActive(true);
    }

    void SetAmount(int? amount)
    {
        objAmount.gameObject.SetActive(true);
        // A null amount prints as an empty string.
        txtAmountTicket.text = amount.ToString();
    }

    public void ShowObjSelected()
    {
        // Recorded so InventoryCategoryType.LoadCategory can hide this highlight when the tab
        // changes.
        UIInventory.Instance.SelectedObj = objSelected;
        objSelected.SetActive(true);
    }

    public void HideObjSelected()
    {
        objSelected.SetActive(false);
    }

    public void SetImgTicket()
    {
        imgItemTicket.gameObject.SetActive(true);
        imgItemClothes.gameObject.SetActive(false);
    }

    public void HideObjStats()
    {
        objStats.SetActive(false);
    }

    public void ShowObjStats()
    {
        objStats.SetActive(true);
    }

    public void ShowObjAmount()
    {
        objAmount.SetActive(true);
    }

    public void HideObjAmount()
    {
        objAmount.SetActive(false);
    }

    private void ShowInfoItem()
    {
        UIInventory.Instance.InventoryItemInfo.Init(_itemData);
        UIInventory.Instance.ShowObjInfoItem();
    }

    void OnClickChangePart()
    {
        // Tickets change no body part, so they only toggle the highlight and info panel.
        if (ItemData.itemType == ItemType.TICKET)
        {
            ChangeTicket();
            return;
        }
        UIInventory.Instance.ShowPreviewItem(_itemData);
        // Highlights elsewhere are cleared before this cell's own state changes.
        UIInventory.Instance.HideSelected(_itemData, _itemType);
        var bodyPoint = Singleton<SkinManager>.Instance.ConvertItemTypeToBodyPos(ItemData.itemType);
        // The part loads on every press; in the deselect branch LoadPartDefault runs afterwards,
        // so the default part is what ends up shown.
        _inventoryPart.LoadPart(_index, bodyPoint, ItemData.itemId);
        _inventoryPart.Index = _index;
        // A second press on a selected cell deselects it and clears ItemInfoCurrent, so the next
        // refill no longer re-highlights it.
        if (IsSelected)
        {
            IsSelected = false;
            UIInventory.Instance.ItemInfoCurrent = null;
            UIInventory.Instance.HideObjInfoItem();
            UIInventory.Instance.LoadPartDefault(bodyPoint);
            UIInventory.Instance.SetSkinInventoryCurrent(bodyPoint, ItemData.itemId, true);
            HideObjSelected();
        }
        else
        {
            IsSelected = true;
            ShowObjSelected();
            ShowInfoItem();
            UIInventory.Instance.SetSkinInventoryCurrent(bodyPoint, ItemData.itemId, false);
            UIInventory.Instance.ItemInfoCurrent = ItemData;
        }
        // Totals are recomputed after either branch so the comparison reflects the part now on the
        // character.
        UIInventory.Instance.LoadTotalStatsCurrent();
        UIInventory.Instance.ComparetTotalStats();
    }

    void ChangeTicket()
    {
        // Clears the other cells' highlights before this one toggles, as in the clothes path.
        UIInventory.Instance.HideSelected(_itemData, _itemType);
        if (IsSelected)
        {
            IsSelected = false;
            UIInventory.Instance.ItemInfoCurrent = null;
            UIInventory.Instance.HideObjInfoItem();
            HideObjSelected();
        }
        else
        {
            IsSelected = true;
            ShowObjSelected();
            ShowInfoItem();
            UIInventory.Instance.ItemInfoCurrent = ItemData;
        }
    }
    /// <summary>
    /// Selection reacts to pointer down, not to a full click.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        OnClickChangePart();
    }
}
