/*
 * Fills one inventory tab's scrollable grid with item cells and keeps that tab's highlight state.
 * A click on the tab's button runs ShowItem, which clears the grid, highlights this tab and then
 * reads InventoryManager.IndexTypeCategoryCurrent to pick the clothes path (0) or the other path
 * (3); any other value leaves the grid empty. Both paths set InventoryManager.IndexCategory and
 * spawn InventoryItem cells from the matching list, padding with blank cells up to 15 slots.
 * Spawned cells are kept in _inventoryItems so HideObjSelected can clear their highlights, and
 * partChanges supplies the character part each clothes cell edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brirovel.Common.Enum;
using UnityEngine;
using UnityEngine.UI;

public class InventoryCategories : MonoBehaviour
{
    /// <summary>
    /// Which list this tab shows: NONE means every clothes or ticket item, while a specific type
    /// selects only that type's list.
    /// </summary>
    [SerializeField] private ItemType itemType;  
    [SerializeField] private GameObject objSelected;
    [SerializeField] private Image icon;
    [SerializeField] private TMPro.TextMeshProUGUI txtName;
    [SerializeField] private Transform content;
    [SerializeField] private InventoryItem inventoryItem;
    [SerializeField] private GameObject inventoryItemBlank;
    [SerializeField] private Scrollbar scrollbar;
    /// <summary>
    /// Indexed by a body-position index, either from ConvertTypeToIndexPos or from the item type's
    /// enum value minus 2, so the list order has to match those indices.
    /// </summary>
    [SerializeField] private List<PartChange> partChanges;
    /// <summary>
    /// One-shot flag read by ResetScroll: setting it false skips the next scroll reset, after which
    /// it turns true again.
    /// </summary>
    public bool IsResetScroll { get; set; } = true;
    private Button _btn;
    /// <summary>
    /// Cells spawned by the current fill; blank placeholders are not added, and ResetCatergories
    /// empties it.
    /// </summary>
    private List<InventoryItem> _inventoryItems = new List<InventoryItem>();

    void Awake()
    {
        // Expects a Button on the same GameObject; clicking it refills this tab.
        _btn = GetComponent<Button>();
        _btn.onClick.AddListener(ShowItem);
    }
    public void ShowItem()
    {
        // Old cells go and the scroll resets before the highlight changes and the refill starts,
        // so new cells never mix with the previous tab's.
        ResetCatergories();
        ShowStatusButton();
        ResetItemBlank();
        // LoadCategory in InventoryCategoryType sets this index before calling here.
        if (Singleton<InventoryManager>.Instance.IndexTypeCategoryCurrent == 0)
        {
            ShowClothesCategories();
        }
        else if (Singleton<InventoryManager>.Instance.IndexTypeCategoryCurrent == 3)
        {
            ShowOtherCategories();
        }
    }

    public void ShowClothesCategories()
    {
        switch (itemType)
        {
            // NONE shows all clothes at once; under 15 items the grid is padded with blanks,
            // otherwise one cell per item and no blanks.
            case ItemType.NONE:
                Singleton<InventoryManager>.Instance.IndexCategory = 0;
                if (Singleton<InventoryManager>.Instance.InventoryClothesDatas.Count < 15)
                {
                    SpawnItemWithBlank(Singleton<InventoryManager>.Instance.InventoryClothesDatas);
                }
                else
                {
                    foreach (ItemInfo itemInfo in Singleton<InventoryManager>.Instance.InventoryClothesDatas)
                    {
                        // Each item's own type picks the part slot, since the combined list mixes
                        // head, body and foot items.
                        var indexPos = Singleton<InventoryManager>.Instance.ConvertTypeToIndexPos(itemInfo.itemType);
                        var itemInventory = Instantiate(inventoryItem, content);
                        // Passed ItemType.NONE rather than the item's type, so the cell records
                        // that it came from the combined list.
                        itemInventory.Init(itemInfo, partChanges[indexPos], ItemType.NONE);
                        // Re-highlights the cell whose itemId matches the item already chosen, so
                        // a selection survives switching tabs.
                        if (UIInventory.Instance.ItemInfoCurrent != null)
                        {
                            if (UIInventory.Instance.ItemInfoCurrent.itemId.Equals(itemInfo.itemId))
                            {
                                itemInventory.ShowObjSelected();
                            }
                        }
                        _inventoryItems.Add(itemInventory);
                    }
                }
                break;
            case ItemType.HEAD:
                // IndexCategory 1 to 4 mark the single-type tabs in the order head, upper body,
                // lower body, foot.
                Singleton<InventoryManager>.Instance.IndexCategory = 1;
                SpawnItem(ItemType.HEAD, Singleton<InventoryManager>.Instance.InventoryHeadDatas);
                break;
            case ItemType.UPPER_BODY:
                Singleton<InventoryManager>.Instance.IndexCategory = 2;
                SpawnItem(ItemType.UPPER_BODY, Singleton<InventoryManager>.Instance.InventoryUpperBodyDatas);
                break;
            case ItemType.LOWER_BODY:
                Singleton<InventoryManager>.Instance.IndexCategory = 3;
                SpawnItem(ItemType.LOWER_BODY, Singleton<InventoryManager>.Instance.InventoryLowerBodyDatas);
                break;
            case ItemType.FOOT:
                Singleton<InventoryManager>.Instance.IndexCategory = 4;
                SpawnItem(ItemType.FOOT, Singleton<InventoryManager>.Instance.InventoryFootDatas);
                break;
            // Tickets are filled by ShowOtherCategories, so this path spawns nothing.
            case ItemType.TICKET:
                break;
        }
    }

    void ShowOtherCategories()
    {
        switch (itemType)
        {
            // Same split as the clothes NONE case, but cells are built with InitTicket and need no
            // part slot.
            case ItemType.NONE:
                Singleton<InventoryManager>.Instance.IndexCategory = 0;
                if (Singleton<InventoryManager>.Instance.InventoryTicketDatas.Count < 15)
                {
                    SpawnItemWithBlank(Singleton<InventoryManager>.Instance.InventoryTicketDatas);
                }
                else
                {
                    foreach (ItemInfo itemInfo in Singleton<InventoryManager>.Instance.InventoryTicketDatas)
                    {
                        var indexPos = Singleton<InventoryManager>.Instance.ConvertTypeToIndexPos(itemInfo.itemType);
                        var itemInventory = Instantiate(inventoryItem, content);
                        itemInventory.InitTicket(itemInfo, ItemType.NONE);
                        if (UIInventory.Instance.ItemInfoCurrent != null)
                        {
                            if (UIInventory.Instance.ItemInfoCurrent.itemId.Equals(itemInfo.itemId))
                            {
                                itemInventory.ShowObjSelected();
                            }
                        }
                        _inventoryItems.Add(itemInventory);
                    }
                }
                
                break;
            case ItemType.TICKET:
                Singleton<InventoryManager>.Instance.IndexCategory = 1;
                SpawnItem(ItemType.TICKET, Singleton<InventoryManager>.Instance.InventoryTicketDatas);
                break;
        }
    }

    /// <summary>
    /// The grid gets 15 empty placeholders and no items.
    /// </summary>
    public void ShowItemBlank()
    {
        ResetCatergories();
        ResetItemBlank();
        for (int i = 0; i < 15; i++)
        {
            Instantiate(inventoryItemBlank, content);
        }
    }

    /// <summary>
    /// The whole list shares one type, so the part slot is computed once from itemType before the
    /// loop.
    /// </summary>
    void SpawnItem(ItemType itemType, List<ItemInfo> inventoryDatas)
    {
        // For example 4 items give 4 item cells plus 11 blanks; 20 items give 20 cells and no
        // blanks.
        if (inventoryDatas.Count < 15)
        {
            SpawnItemWithBlank(itemType, inventoryDatas);
        }
        else
        {
            var indexPos = Singleton<InventoryManager>.Instance.ConvertTypeToIndexPos(itemType);
            foreach (ItemInfo itemInfo in inventoryDatas)
            {
                var itemInventory = Instantiate(inventoryItem, content);
                if (itemType == ItemType.TICKET)
                {
                    itemInventory.InitTicket(itemInfo, itemType);
                }
                else
                {
                    itemInventory.Init(itemInfo, partChanges[indexPos], itemType);
                }
                if (UIInventory.Instance.ItemInfoCurrent != null)
                {
                    if (UIInventory.Instance.ItemInfoCurrent.itemId.Equals(itemInfo.itemId))
                    {
                        itemInventory.ShowObjSelected();
                    }
                }
                _inventoryItems.Add(itemInventory);
            }
        }
    }

    /// <summary>
    /// Used by the NONE tabs: each item's categoryType decides between a clothes cell and a ticket
    /// cell.
    /// </summary>
    void SpawnItemWithBlank(List<ItemInfo> itemInfos)
    {
        for (int i = 0; i < 15; i++)
        {
            if (i >= itemInfos.Count)
            {
                Instantiate(inventoryItemBlank, content);
            }
            else
            {
                var itemInfo = itemInfos[i];
                // Part slot is the enum value minus 2, so an item type with value 3 maps to
                // partChanges[1]; only the clothes branch reads it.
                var indexPos = (int)itemInfo.itemType - 2;
                var itemInventory  = Instantiate(inventoryItem, content);
                if (itemInfo.categoryType == CategoryType.Clothes)
                {
                    itemInventory.Init(itemInfo, partChanges[indexPos], ItemType.NONE);
                }
                else
                {
                    itemInventory.InitTicket(itemInfo, ItemType.NONE);
                }
                if (UIInventory.Instance.ItemInfoCurrent != null)
                {
                    if (UIInventory.Instance.ItemInfoCurrent.itemId.Equals(itemInfo.itemId))
                    {
                        itemInventory.ShowObjSelected();
                    }
                }
                _inventoryItems.Add(itemInventory);
            }
        }
    }

    /// <summary>
    /// Single-type variant: the passed itemType, not each item's own type, picks the init method
    /// and part slot for every cell.
    /// </summary>
    void SpawnItemWithBlank(ItemType itemType, List<ItemInfo> inventoryDatas)
    {
        for (int i = 0; i < 15; i++)
        {
            if (i >= inventoryDatas.Count)
            {
                Instantiate(inventoryItemBlank, content);
            }
            else
            {
                var itemInfo = inventoryDatas[i];
                var indexPos = (int) itemType - 2;
                var itemInventory  = Instantiate(inventoryItem, content);
                if (itemType == ItemType.TICKET)
                {
                    itemInventory.InitTicket(itemInfo, itemType);
                }
                else
                {
                    itemInventory.Init(itemInfo, partChanges[indexPos], itemType);
                }
                if (UIInventory.Instance.ItemInfoCurrent != null)
                {
                    if (UIInventory.Instance.ItemInfoCurrent.itemId.Equals(itemInfo.itemId))
                    {
                        itemInventory.ShowObjSelected();
                    }
                }
                _inventoryItems.Add(itemInventory);
            }
        }
    }

    /// <summary>
    /// Hides every cell's highlight and clears IsSelected on all cells except the one with the
    /// given itemId, which keeps its flag so its next press in InventoryItem still reads as a
    /// deselect.
    /// </summary>
    public void HideObjSelected(ItemInfo inventoryItemInfo)
    {
        foreach (var item in _inventoryItems)
        {
            item.HideObjSelected();
            if (!item.ItemData.itemId.Equals(inventoryItemInfo.itemId))
            {
                item.IsSelected = false;
            }
        }
    }

    void ResetCatergories()
    {
        ResetScroll();
        // Only cells carrying an InventoryItem are found here; blanks are removed by
        // ResetItemBlank.
        var items = content.GetComponentsInChildren<InventoryItem>();
        if (items != null)
        {
            foreach (var item in items)
            {
                Destroy(item.gameObject);
            }
        }
        // Emptied so HideObjSelected never walks cells that are being destroyed.
        _inventoryItems.Clear();
    }

    void ResetItemBlank()
    {
        // Destroys each object under content that carries an Image, which takes out the blank
        // placeholders from the previous fill.
        var imgBlanks = content.GetComponentsInChildren<Image>();
        if (imgBlanks != null)
        {
            foreach (var item in imgBlanks)
            {
                Destroy(item.gameObject);
            }
        }
    }

    void ResetScroll()
    {
        // Moves the scrollbar back to 1 unless a caller turned IsResetScroll off for this one
        // reset.
        if (IsResetScroll)
        {
            scrollbar.value = 1;
        }
        else
        {
            IsResetScroll = true;
        }
    }
    
    public void ResetPartCharacter()
    {
        foreach (var partChange in partChanges)
        {
            partChange.ResetPart();
            partChange.ResetIndex();
        }
    }

    /// <summary>
    /// UIInventory turns every category button off first, then only this one is highlighted.
    /// </summary>
    void ShowStatusButton()
    {
        UIInventory.Instance.SetButtonCategoryOff();
        SetOn();
    }

    public void SetOn()
    {
        objSelected.SetActive(true);
        // Highlight tint, the same colour InventoryCategoryType.ShowSelected uses; SetOff restores
        // white.
        txtName.color = new Color(82f / 255f, 225f / 255f, 238f / 255f, 1);
        icon.color = new Color(82f / 255f, 225f / 255f, 238f / 255f, 1);
    }

    public void SetOff()
    {
        objSelected.SetActive(false);
        txtName.color = new Color(1, 1, 1, 1);
        icon.color = new Color(1, 1, 1, 1);
    }
}
