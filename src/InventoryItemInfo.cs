/*
 * Fills an item detail panel from one ItemInfo and lets the player equip clothes from it. Init is
 * the entry point. It sets the name, shows or hides the optional sections through CheckNullData,
 * and then branches on the category. Clothes get their sprite, set name, reliability, stat
 * comparison, gold and equip state. Any other item gets a ticket-style sprite, a hidden stats
 * block, an amount and the use-ticket button. SetCommonAttribute then applies tier visuals, date,
 * level and the new flag for both branches, and Init stores the item in _itemInfo, which
 * OnClickEquip needs, so Init must run before the equip button is clicked.
 */
using Brirovel.Common.Enum;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InventoryItemInfo : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private TextMeshProUGUI txtDescription;
    [SerializeField] private TextMeshProUGUI txtFunctionDes;
    [SerializeField] private TextMeshProUGUI txtDateRecived;
    [SerializeField] private TextMeshProUGUI txtLevel;
    [SerializeField] private TextMeshProUGUI txtSetClothes;
    [SerializeField] private TextMeshProUGUI txtSourceReceive;
    [SerializeField] private TextMeshProUGUI txtReliability;
    [SerializeField] private TextMeshProUGUI txtGold;
    [SerializeField] private TextMeshProUGUI txtSilver;
    [SerializeField] private TextMeshProUGUI txtAmount;

    [Header("GameObjet")]
    [SerializeField] private GameObject objHot;
    [SerializeField] private GameObject objNew;
    [SerializeField] private GameObject objLevel;
    [SerializeField] private GameObject objAmount;
    [SerializeField] private GameObject objStatus;
    [SerializeField] private GameObject objWeight;
    [SerializeField] private GameObject objEquiped;
    [SerializeField] private GameObject objNotEquiped;
    [SerializeField] private GameObject objDesscription;
    [SerializeField] private GameObject objFunctionDes;
    [SerializeField] private GameObject objSetClothes;
    [SerializeField] private GameObject objSourceReceive;
    [SerializeField] private GameObject objStats;
    /// <summary>
    /// Holds the stat rows. SetStats fills rows 0, 1 and 2 with lucky, strength and intelligence.
    /// </summary>
    [SerializeField] private InventoryStatsItem statsItem;
    /// <summary>
    /// Its colors list is indexed by the tier's integer value in SetTier, so it needs an entry for
    /// every tier that can occur.
    /// </summary>
    [SerializeField] private ColorName color;
    

    [Header("List")]
    [SerializeField] private List<InventorySourceReceive> sourceReceives;
    /// <summary>
    /// These four lists are indexed by the tier's integer value in SetTier, so each needs more
    /// entries than the highest tier value.
    /// </summary>
    [SerializeField] private List<GameObject> bgTitles;
    [SerializeField] private List<GameObject> wingRigths;
    [SerializeField] private List<GameObject> wingLefts;
    [SerializeField] private List<GameObject> status;
    [SerializeField] private List<GameObject> backgrounds;

    [Header("Button")]
    [SerializeField] private Button btnSell;
    [SerializeField] private Button btnEquip;
    [SerializeField] private Button btnUseTicket;

    [Header("Image Item")]
    [SerializeField] private Image imgItem;
    [SerializeField] private Image iconItem;
    /// <summary>
    /// ImgShopItems is indexed by item type minus 1 and then by item index, and ImgIcoClothesTypes
    /// by type minus 1 and then by tier.
    /// </summary>
    [SerializeField] private Common.ListImage imgItems;

    /// <summary>
    /// Current stat values parsed in SetStats. They are reset to 0 on every call, so a missing
    /// attribute shows as 0.
    /// </summary>
    private int _statsLucky;
    private int _statsStrength;
    private int _statsIntelligence;
    private int _statsReliability;

    /// <summary>
    /// Assigned at the end of Init and read by OnClickEquip when the equip button is pressed.
    /// </summary>
    private ItemInfo _itemInfo;

    private const string DATERECEIVED = "<b>Ngày nhận: </b>";
    private const string DESCRPITION = "<b>Mô tả: </b>";
    /// <summary>
    /// SHOP and QUEST are the labels returned by GetStringSourceReceive.
    /// </summary>
    private const string SHOP = "Cửa hàng";
    private const string QUEST = "Nhiệm vụ";

    /// <summary>
    /// The equip listener is added here, once per component, so calling Init for many items does
    /// not stack duplicate listeners. Sell and use-ticket stay non-interactable.
    /// </summary>
    private void Start()
    {
        btnSell.interactable = false;
        btnUseTicket.interactable = false;
        btnEquip.onClick.AddListener(OnClickEquip);
    }
    /// <summary>
    /// The item type is converted to a zero-based slot (value minus 1) that must be a valid
    /// ImgShopItems index; otherwise the sprite lookup throws.
    /// </summary>
    public void Init(ItemInfo itemInfo)
    {
        var iconIndex = InventoryManager.Instance.ConvertItemTypeToIndex(itemInfo.itemType);

        txtName.text = itemInfo.name;

        // Runs before the category branch, so text written here can be overwritten. For clothes,
        // SetGold replaces the plain gold string with a dot-grouped one; for other items,
        // SetAmount toggles objAmount again from amount alone.
        CheckNullData(itemInfo);

        if (itemInfo.categoryType == CategoryType.Clothes)
        {    
            // Clothes use their own index directly as the sprite position within the type's row.
            imgItem.sprite = imgItems.ImgShopItems[iconIndex].img[itemInfo.index];            
            SetClothes(itemInfo.clothesSetName);
            SetReliability(itemInfo.customAttribute);
            SetStats(itemInfo.customAttribute, itemInfo.itemType);
            SetGold(itemInfo.gold);

            // The panel is reset to unequipped first, and SetItemInfoEquip then switches it to
            // equipped if a worn skin matches. In the reverse order every item would end up
            // looking unequipped.
            SetUnequip();
            SetItemInfoEquip(itemInfo);
        }
        else
        {
            // Non-clothes indices are offset by 101, so an item with index 103 takes sprite 2 of
            // its type's row.
            imgItem.sprite = imgItems.ImgShopItems[iconIndex].img[InventoryManager.Instance.ConvertTiketToIndex(itemInfo.index)];
            HideObjStats();
            SetAmount(itemInfo.amount);
            SetCanNotEquipItem();
        }

        // Applied after the branch so both clothes and other items get tier colours, date, level
        // and the new badge.
        SetCommonAttribute(itemInfo);

        _itemInfo = itemInfo;
    }

    /// <summary>
    /// Every optional field uses the same rule: when the value is null or its ToString is empty,
    /// the section is hidden and its text is left as is; otherwise the section is shown and the
    /// text filled.
    /// </summary>
    private void CheckNullData(ItemInfo itemInfo)
    {
        if (!IsNull(objDesscription, itemInfo.description))
        {
            txtDescription.text = itemInfo.description;
        }

        // itemSources is a List, so the List overload of IsNull is chosen. It hides only on null,
        // so an empty list still shows the section, with every slot then hidden by
        // SetSourceReceive.
        if (!IsNull(objSourceReceive.gameObject, itemInfo.itemSources))
        {
            SetSourceReceive(itemInfo.itemSources);
        }

        // Here the gold text's own object is toggled rather than a separate container.
        if (!IsNull(txtGold.gameObject, itemInfo.gold))
        {
            txtGold.text = itemInfo.gold.ToString();
        }

        if (!IsNull(objFunctionDes.gameObject, itemInfo.functionDescription))
        {
            txtFunctionDes.text = itemInfo.functionDescription;
        }

        if (!IsNull(objAmount.gameObject, itemInfo.amount))
        {
            txtAmount.text = itemInfo.amount.ToString();
        }
    }

    private void InitTicketInfo(ItemInfo itemInfo)
    {
        objStats.gameObject.SetActive(false);
        SetAmount(itemInfo.amount);
        SetCommonAttribute(itemInfo);
        SetCanNotEquipItem();
    }
    private void SetCommonAttribute(ItemInfo itemInfo)
    {
        SetIconTitle(itemInfo.itemType, itemInfo.itemTier);
        SetTextDateRecived(itemInfo.receivedDate);
        SetLevel(itemInfo.level);
        SetNew(itemInfo.isNew);
        SetTier(itemInfo.itemTier);
    }

    /// <summary>
    /// Each worn skin id from SkinManager is looked up in the clothes list, and the panel switches
    /// to equipped when the found entry has this item's id. Several matches just call SetEquip
    /// again.
    /// </summary>
    private void SetItemInfoEquip(ItemInfo itemInfo)
    {
        var clothesDatas = InventoryManager.Instance.InventoryClothesDatas;

        foreach(var skin in SkinManager.Instance.SkinUsers)
        {
            var itemData = clothesDatas.Find(x => x.itemId.Equals(skin.Value));

            if (itemInfo.itemId == itemData.itemId)
            {
                SetEquip();
            }
        }       
    }

    /// <summary>
    /// The type minus 1 picks the icon row and the tier's integer value picks the column. For
    /// example, type value 3 with tier value 2 uses ImgIcoClothesTypes[2].iconTiers[2].
    /// </summary>
    private void SetIconTitle(ItemType itemType, ItemTier itemTier)
    {
        var imgIndex = InventoryManager.Instance.ConvertItemTypeToIndex(itemType);
        var typeIndex = (int)itemTier;
        iconItem.sprite = imgItems.ImgIcoClothesTypes[imgIndex].iconTiers[typeIndex];
    }

    /// <summary>
    /// Shows the equip button as clickable, hides use-ticket, and shows the not-equipped marker.
    /// </summary>
    private void SetUnequip()
    {
        btnEquip.gameObject.SetActive(true);
        btnEquip.interactable = true;
        btnUseTicket.gameObject.SetActive(false);
        objNotEquiped.gameObject.SetActive(true);
        objEquiped.gameObject.SetActive(false);
    }

    /// <summary>
    /// The equip button stays visible but cannot be clicked again while the item is worn.
    /// </summary>
    private void SetEquip()
    {
        btnEquip.interactable = false;
        objEquiped.gameObject.SetActive(true);
        objNotEquiped.gameObject.SetActive(false);
    }

    /// <summary>
    /// Items that aren't clothes can't be worn, so both equip markers are hidden and the use-ticket
    /// button replaces the equip button.
    /// </summary>
    private void SetCanNotEquipItem()
    {
        btnEquip.gameObject.SetActive(false);
        btnUseTicket.gameObject.SetActive(true);
        objNotEquiped.gameObject.SetActive(false);
        objEquiped.gameObject.SetActive(false);
    }
    

    /// <summary>
    /// The "#,#" format writes nothing for 0, so zero is printed directly. Other values use the
    /// comma group separator, which is then swapped for dots: 1234567 becomes "1,234,567" and then
    /// "1.234.567". A null gold formats to an empty string.
    /// </summary>
    private void SetGold(long? gold)
    {
        if(gold == 0)
        {
            txtGold.text = gold.ToString();
            return;
        }
        txtGold.text = String.Format("{0:#,#}", gold).Replace(",", ".");
        
    }

    private void SetNew(bool isNew)
    {
        if (isNew)
        {
            objNew.gameObject.SetActive(true);
            return;
        }
        objNew.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every object in each list is hidden before the one at the tier index is shown, so exactly
    /// one background, right wing, left wing and title is active. The name colour uses the same
    /// index.
    /// </summary>
    private void SetTier(ItemTier itemTier)
    {
        int count = (int)itemTier;
        txtName.color = color.colors[count];
        foreach(var background in backgrounds)
        {
            background.SetActive(false);
        }
        backgrounds[count].SetActive(true);

        foreach (var wing in wingRigths)
        {
            wing.SetActive(false);
        }
        wingRigths[count].SetActive(true);

        foreach (var wing in wingLefts)
        {
            wing.SetActive(false);
        }
        wingLefts[count].SetActive(true);

        foreach (var title in bgTitles)
        {
            title.SetActive(false);
        }
        bgTitles[count].SetActive(true);
    }

    /// <summary>
    /// The same value is printed on both sides of the slash, so a value of 40 reads "40/40", and a
    /// missing key leaves just "/".
    /// </summary>
    private void SetReliability(Dictionary<string, object> customAttribute)
    {
        customAttribute.TryGetValue(ShopManager.STATS_RELIABILITY, out var value);
      
        txtReliability.text = value?.ToString() + "/" + value?.ToString();

    }
    /// <summary>
    /// The stored string is parsed, marked as UTC without shifting, and then converted to the
    /// device's local time. A late-evening UTC time can therefore show the next day's date. An
    /// unparseable or null string makes DateTime.Parse throw.
    /// </summary>
    private void SetTextDateRecived(string date)
    {
        var date1 = DateTime.SpecifyKind(DateTime.Parse(date), DateTimeKind.Utc);
        var kind = date1.Kind;
        var localDate = date1.ToLocalTime();

        txtDateRecived.text = localDate.ToString("dd-MM-yyyy");
    }
    private void SetDescription(string description)
    {
        txtDescription.gameObject.SetActive(true);
        txtDescription.text = description;
    }

    /// <summary>
    /// The level section is always shown, even when the level is 0.
    /// </summary>
    private void SetLevel(int level)
    {
        objLevel.SetActive(true);
        txtLevel.text = level.ToString();
    }

    /// <summary>
    /// A null amount hides the section, while 0 still shows "0".
    /// </summary>
    private void SetAmount(int? amount)
    {
        if(amount == null)
        {
            objAmount.SetActive(false);
            return;
        }
        objAmount.SetActive(true);
        txtAmount.text = amount.ToString();
    }
    /// <summary>
    /// A null or empty set name hides the set section.
    /// </summary>
    private void SetClothes(string setclothes)
    {
        if(string.IsNullOrEmpty(setclothes))
        {
            objSetClothes.SetActive(false);
            return;
        }
        objSetClothes.SetActive(true);
        txtSetClothes.text = setclothes;
    }

    /// <summary>
    /// Each slot is hidden and then shown again only if some source's integer value equals its
    /// position. Sources whose value has no slot are not shown, and a repeated source just re-inits
    /// the same slot.
    /// </summary>
    private void SetSourceReceive(List<ItemSourceEnum> sources)
    {
        objSourceReceive.gameObject.SetActive(true);
        for(var i = 0; i< sourceReceives.Count; i++)
        {
            var sourceReceive = sourceReceives[i];

            sourceReceive.gameObject.SetActive(false);
            foreach(var source in sources)
            {
                if((int)source == i)
                {
                    sourceReceive.gameObject.SetActive(true);
                    sourceReceive.Init(source);
                }    
            }
        }
    }

    private string GetStringSourceReceive(ItemSourceEnum source)
    {
        switch (source)
        {
            case ItemSourceEnum.SHOP : return SHOP;
            case ItemSourceEnum.QUEST : return QUEST;
            default : return "";
        }
    }

    /// <summary>
    /// For each stat, the item's current value (0 when missing) is compared with the default for
    /// the item's body position, which comes from UIInventory. Convert.ToInt32 turns a missing
    /// default into 0.
    /// </summary>
    private void SetStats(Dictionary<string, object> customAttribute, ItemType itemType)
    {
        ShowObjStats();
        var bodyPos = SkinManager.Instance.ConvertItemTypeToBodyPos(itemType);           
        var defaultStats = UIInventory.Instance.GetStatsDefault(bodyPos);

        customAttribute.TryGetValue(InventoryManager.STATS_LUCKY, out var luckyCurrent);
        customAttribute.TryGetValue(InventoryManager.STATS_STRENGTH, out var strengthCurrent);
        customAttribute.TryGetValue(InventoryManager.STATS_INTELLIGENCE, out var intelligenceCurrent);

        defaultStats.TryGetValue(InventoryManager.STATS_LUCKY, out var luckyDefault);
        defaultStats.TryGetValue(InventoryManager.STATS_STRENGTH, out var strengthDefault);
        defaultStats.TryGetValue(InventoryManager.STATS_INTELLIGENCE, out var intelligenceDefault);

        _statsLucky = 0;
        _statsStrength = 0;
        _statsIntelligence = 0;

        if (luckyCurrent != null)
        {
            _statsLucky = Convert.ToInt32(luckyCurrent);
        }
        if (strengthCurrent != null) 
        { 
            _statsStrength = Convert.ToInt32(strengthCurrent);
        }
        if(intelligenceCurrent != null)
        {
            _statsIntelligence = Convert.ToInt32(intelligenceCurrent);
        }

        // The difference is current minus default. For example, lucky 12 against a default of 15
        // gives -3, so row 0 shows 12 with a magnitude of 3 and status false.
        var statsDisplayLuky = _statsLucky - Convert.ToInt32(luckyDefault);
        var statsDisplayStength = _statsStrength - Convert.ToInt32(strengthDefault);
        var statsDisplayIntelligence = _statsIntelligence - Convert.ToInt32(intelligenceDefault);

        // The status is true when the stat is equal or higher, false only when it is lower.
        var statusLucky = statsDisplayLuky < 0 ? false : true;
        statsItem.Init(0, _statsLucky, Math.Abs(statsDisplayLuky), statusLucky);

        var statusStrength = statsDisplayStength < 0 ? false : true;
        statsItem.Init(1, _statsStrength, Math.Abs(statsDisplayStength), statusStrength);

        var statusIntelligence = statsDisplayIntelligence  < 0 ? false : true;
        statsItem.Init(2, _statsIntelligence, Math.Abs(statsDisplayIntelligence), statusIntelligence);

    }

    /// <summary>
    /// SkinManager is updated first, and then UIInventory records the new default, reloads its
    /// default and current totals and compares them, in that order. SetStats runs last so its
    /// comparison reads the defaults as updated by this equip.
    /// </summary>
    private void OnClickEquip()
    {
        var bodyPos = SkinManager.Instance.ConvertItemTypeToBodyPos(_itemInfo.itemType);
        SkinManager.Instance.SetPartSkin(bodyPos, _itemInfo.itemId);
        UIInventory.Instance.SetPartDefault(bodyPos, _itemInfo.itemId);
        UIInventory.Instance.LoadTotalStatsDefault();
        UIInventory.Instance.LoadTotalStatsCurrent();
        UIInventory.Instance.ComparetTotalStats();
        SetEquip();
        SetStats(_itemInfo.customAttribute, _itemInfo.itemType);
    }

    public void ShowObjStats()
    {
        objStats.SetActive(true);
    }
    public void HideObjStats()
    {
        objStats.SetActive(false);
    }

    /// <summary>
    /// Hides obj and returns true when data is null or its ToString is empty; otherwise shows obj
    /// and returns false. The caller fills text only on false.
    /// </summary>
    private bool IsNull<T>(GameObject obj, T data)
    {
        if (data == null || string.IsNullOrEmpty(data.ToString()))
        {
            obj.gameObject.SetActive(false);
            return true;
        }
        else
        {
            obj.gameObject.SetActive(true);
            return false;
        }
    }

    /// <summary>
    /// Lists hide only when null, because an empty list's ToString is never empty.
    /// </summary>
    private bool IsNull<T>(GameObject obj, List<T> datas)
    {
        if(datas == null)
        {
            obj.gameObject.SetActive(false);
            return true;
        }
        else
        {
            obj.gameObject.SetActive(true);
            return false;
        }
    }
    
}
