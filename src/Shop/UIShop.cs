/*
 * Drives the shop screen, and stores itself in Instance on Awake so other code can reach it. Start
 * removes the RoomUI scene, wires the cancel and reset buttons and calls LoadData. LoadData clears
 * the selection and stats, hides panels, shows gold and opens the first category type. Stats are
 * summed from the customAttribute values of clothes: the defaults from SkinManager.SkinUsers and
 * the current values from ShopManager.SkinShopCurrent. Buying takes two steps: SetItemBuy stores
 * the item and BuyItem sends the request, then HandleBoughtItem applies the returned gold.
 * Previews and part changes are picked by converting item types or body positions into list
 * indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Shop
{
    public class UIShop : MonoBehaviour
    {
        [SerializeField] private GameObject objInfoItem;
        [SerializeField] private GameObject objStatus;
        [SerializeField] private GameObject objCategory;
        [SerializeField] private GameObject objItemPanel;

        [SerializeField] private TMP_Text txtGold;
        [SerializeField] private TextMeshProUGUI txtStatus;
        [SerializeField] private Button btnCancel;
        [SerializeField] private Button btnReset;

        [Header("Script")] [SerializeField] private ShopItemInfo shopItemInfo;
        [SerializeField] private ShopStatsItem statsItems;
        [SerializeField] private ShopPopup shopPopup;

        [Header("List")] [SerializeField] private List<ShopCategories> categories;

        [SerializeField] private List<ShopCategoryType> categoryTypes;
        [SerializeField] private List<ShopPreviewItem> previewItems;
        [SerializeField] private List<PartChange> partChanges;

        /// <summary>
        /// The item chosen by SetItemBuy. BuyItem sends it, and HandleBoughtItem reads it and then
        /// resets it to null.
        /// </summary>
        private ItemInfo _itemInfoBuy;

        /// <summary>
        /// Assigned in Awake, so it points to the UIShop that awoke most recently.
        /// </summary>
        public static UIShop Instance;

        public ShopItemInfo ShopItemInfo => shopItemInfo;

        /// <summary>
        /// LoadData and OnClickReset clear this to null.
        /// </summary>
        public ItemInfo ItemInfoCurrent { get; set; }

        public GameObject SelectedObj { get; set; }

        /// <summary>
        /// Default totals come from the equipped skins and current totals from the skins tried on
        /// in the shop. ResetStats sets all six to zero.
        /// </summary>
        public int TotalStatsLuckyDefault { get; set; }

        public int TotalStatsStrengthDefault { get; set; }

        public int TotalStatsIntelligenceDefault { get; set; }

        public int TotalStatsLuckyCurrent { get; set; }

        public int TotalStatsStrengthCurrent { get; set; }

        public int TotalStatsIntelligenceCurrent { get; set; }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            Singleton<SceneBase>.Instance.RemoveScene("RoomUI");
            btnCancel.onClick.AddListener(OnClickCancel);
            btnReset.onClick.AddListener(OnClickReset);
            Singleton<LoadingManager>.Instance.Hide();
            LoadData();
        }

        public void LoadData()
        {
            ItemInfoCurrent = null;
            ResetStats();
            HideObjInfoItem();
            HideObjStatus();
            ShowGold();
            LoadTypeCategory();
        }

        public void LoadTypeCategory()
        {
            // Every category type is deselected before the first is marked and loaded, so
            // categoryTypes must hold at least one entry.
            SetButtonCategoryTypeOff();
            categoryTypes[0].ShowSelected();
            categoryTypes[0].LoadCategory();
        }

        /// <summary>
        /// For each equipped part, finds the clothes entry by item id, shows it in the preview slot
        /// for its type, and loads it into the PartChange at its body-position index. Every skin id
        /// needs a matching entry in ShopClothesDatas.
        /// </summary>
        private void LoadCurrentSkin()
        {
            var clothes = Singleton<ShopManager>.Instance.ShopClothesDatas;
            foreach (var skin in Singleton<SkinManager>.Instance.SkinUsers)
            {
                var clothItem = clothes.Find(x => x.itemId.Equals(skin.Value));
                var index = Singleton<ShopManager>.Instance.ConvertBodyPosToIndex(skin.Key);

                ShowPreviewItem(clothItem);
                partChanges[index].LoadPart(clothItem.index, skin.Key, skin.Value);
            }
        }

        /// <summary>
        /// Works like LoadCurrentSkin but only for the skin at bodyPos, which restores that one
        /// part to its equipped item.
        /// </summary>
        public void LoadPartDefault(BodyPositionEnum bodyPos)
        {
            var clothes = Singleton<ShopManager>.Instance.ShopClothesDatas;
            foreach (var skin in Singleton<SkinManager>.Instance.SkinUsers)
            {
                if (skin.Key != bodyPos) continue;
                var clothItem = clothes.Find(x => x.itemId.Equals(skin.Value));
                var index = Singleton<ShopManager>.Instance.ConvertBodyPosToIndex(skin.Key);
                ShowPreviewItem(clothItem);
                partChanges[index].LoadPart(clothItem.index, skin.Key, skin.Value);
            }
        }

        /// <summary>
        /// Sums lucky, strength and intelligence over the equipped skins. A missing attribute gives
        /// null, which Convert.ToInt32 turns into 0; for example, two items with lucky 3 and 5 give
        /// TotalStatsLuckyDefault 8. The current totals start equal to the defaults, and each stat
        /// goes to statsItems under index 0, 1 or 2.
        /// </summary>
        public void LoadStatsDefault()
        {
            ResetStats();
            _dicStatsDefault.Clear();

            var clothesData = Singleton<ShopManager>.Instance.ShopClothesDatas;
            foreach (var skin in Singleton<SkinManager>.Instance.SkinUsers)
            {
                var clothItem = clothesData.Find(x => x.itemId.Equals(skin.Value));
                clothItem.customAttribute.TryGetValue(ShopManager.STATS_LUCKY, out var lucky);
                clothItem.customAttribute.TryGetValue(ShopManager.STATS_STRENGTH, out var strength);
                clothItem.customAttribute.TryGetValue(ShopManager.STATS_INTELLIGENCE,
                    out var intelligence);

                TotalStatsLuckyDefault += Convert.ToInt32(lucky);
                TotalStatsStrengthDefault += Convert.ToInt32(strength);
                TotalStatsIntelligenceDefault += Convert.ToInt32(intelligence);

                // The keys are fixed: 0 is lucky, 1 strength and 2 intelligence. They are
                // rewritten on each pass, so after the loop they hold the full totals.
                _dicStatsDefault[0] = TotalStatsLuckyDefault;
                _dicStatsDefault[1] = TotalStatsStrengthDefault;
                _dicStatsDefault[2] = TotalStatsIntelligenceDefault;
            }

            TotalStatsLuckyCurrent = TotalStatsLuckyDefault;
            TotalStatsStrengthCurrent = TotalStatsStrengthDefault;
            TotalStatsIntelligenceCurrent = TotalStatsIntelligenceDefault;

            // With no equipped skins the dictionary stays empty, and statsItems receives nothing.
            for (var i = 0; i < _dicStatsDefault.Count; i++)
            {
                var stats = _dicStatsDefault[i];
                statsItems.Init(i, stats);
            }
        }

        /// <summary>
        /// Recomputes the current totals from SkinShopCurrent, leaving the defaults and statsItems
        /// untouched.
        /// </summary>
        public void LoadTotalStatsCurrent()
        {
            TotalStatsLuckyCurrent = 0;
            TotalStatsStrengthCurrent = 0;
            TotalStatsIntelligenceCurrent = 0;

            var clothesData = Singleton<ShopManager>.Instance.ShopClothesDatas;
            foreach (var skin in Singleton<ShopManager>.Instance.SkinShopCurrent)
            {
                var clothItem = clothesData.Find(x => x.itemId.Equals(skin.Value));
                clothItem.customAttribute.TryGetValue(ShopManager.STATS_LUCKY, out var lucky);
                clothItem.customAttribute.TryGetValue(ShopManager.STATS_STRENGTH, out var strength);
                clothItem.customAttribute.TryGetValue(ShopManager.STATS_INTELLIGENCE,
                    out var intelligence);

                TotalStatsLuckyCurrent += Convert.ToInt32(lucky);
                TotalStatsStrengthCurrent += Convert.ToInt32(strength);
                TotalStatsIntelligenceCurrent += Convert.ToInt32(intelligence);
            }
        }

        /// <summary>
        /// Default totals per stat, keyed 0 to 2. LoadStatsDefault fills them and reads them back
        /// in index order.
        /// </summary>
        private readonly Dictionary<int, int> _dicStatsDefault = new Dictionary<int, int>();

        /// <summary>
        /// Returns the attribute dictionary of the item equipped at bodyPos. It needs an equipped
        /// item there whose id is in ShopClothesDatas.
        /// </summary>
        public Dictionary<string, object> GetStatsDefault(BodyPositionEnum bodyPos)
        {
            Singleton<SkinManager>.Instance.SkinUsers.TryGetValue(bodyPos, out var skinId);
            return Singleton<ShopManager>.Instance.ShopClothesDatas.Find(x => x.itemId.Equals(skinId))
                .customAttribute;
        }

        /// <summary>
        /// Passes a stat row to statsItems, with statsCompare and isUp defaulting to 0 and true.
        /// </summary>
        public void UpdateStatsCompare(int index, int stats, int statsCompare = 0, bool isUp = true)
        {
            statsItems.Init(index, stats, statsCompare, isUp);
        }

        /// <summary>
        /// Clears every preview, redraws the equipped skins, passes SkinUsers and SkinShopCurrent
        /// to SetDicSkin, and then recomputes the default stats.
        /// </summary>
        public void ResetData()
        {
            foreach (var preview in previewItems)
            {
                preview.HideItem();
            }

            LoadCurrentSkin();
            Singleton<SkinManager>.Instance.SetDicSkin(Singleton<SkinManager>.Instance.SkinUsers,
                Singleton<ShopManager>.Instance.SkinShopCurrent);
            LoadStatsDefault();
        }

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
            foreach (var item in categoryTypes)
            {
                item.HideSelected();
            }
        }

        public void SetButtonCategoryOff()
        {
            foreach (var item in categoryTypes)
            {
                item.SetOffButtonCateogry();
            }
        }

        public void HideSelected(ItemInfo shopItemInfo, ItemType index)
        {
            // An item type whose value is 0 is used directly as the index. Other types go through
            // ConvertItemTypeToIndex to pick the category whose selection is hidden.
            var i = (int)index == 0 ? (int)index : Singleton<ShopManager>.Instance.ConvertItemTypeToIndex(index);
            categories[i].HideObjSelected(shopItemInfo);
        }

        public void ShowObjInfoItem() => objInfoItem.SetActive(true);
        public void HideObjInfoItem() => objInfoItem.SetActive(false);

        /// <summary>
        /// The preview slot comes from ConvertTypeToIndexPos applied to the item type.
        /// </summary>
        public void ShowPreviewItem(ItemInfo itemData)
        {
            var index = Singleton<ShopManager>.Instance.ConvertTypeToIndexPos(itemData.itemType);
            previewItems[index].ShowItem(itemData);
        }

        public void ShowPopup(string text, int gold, bool isBuy) => shopPopup.Init(text, gold, isBuy);
        public void ShowObjItemPanel() => objItemPanel.SetActive(true);
        public void HideObjItemPanel() => objItemPanel.SetActive(false);
        public void ShowObjCategory() => objCategory.SetActive(true);
        public void HideObjCategory() => objCategory.SetActive(false);
        public void SetStatus(string text) => txtStatus.text = text;
        public void ShowObjStatus() => objStatus.SetActive(true);
        public void HideObjStatus() => objStatus.SetActive(false);

        /// <summary>
        /// A balance of zero is shown exactly as ConvertMoneyToString returns it, and for any other
        /// amount each comma is replaced by a dot.
        /// </summary>
        private void ShowGold()
        {
            if (Singleton<Config>.Instance.Gold == 0)
            {
                txtGold.text = Utils.ConvertMoneyToString(Singleton<Config>.Instance.Gold);
            }
            else
            {
                txtGold.text = Utils.ConvertMoneyToString(Singleton<Config>.Instance.Gold)
                    .Replace(",", ".");
            }
        }

        public void SetItemBuy(ItemInfo item)
        {
            _itemInfoBuy = item;
        }

        /// <summary>
        /// Sends a purchase of one unit of the chosen item. If SetItemBuy was not called first, it
        /// shows the BUY_ERROR popup instead.
        /// </summary>
        public void BuyItem()
        {
            if (_itemInfoBuy != null)
                API.BuyItemInShop(new ShopBuyItem
                {
                    marketPlaceItemId = _itemInfoBuy.id,
                    amount = 1,
                });
            else
                shopPopup.Init(ShopManager.BUY_ERROR, 0, false);
        }

        /// <summary>
        /// Takes the new gold balance. It adds the item to the inventory, shows a success popup
        /// with its price and marks it received in the shop lists. Then it stores and displays the
        /// gold and redraws the current category with IsResetScroll set to false. _itemInfoBuy must
        /// be set, since it is read before being cleared at the end.
        /// </summary>
        public void HandleBoughtItem(int gold)
        {
            Singleton<InventoryManager>.Instance.InventoryItemDatas.Add(_itemInfoBuy);
            shopPopup.Init(ShopManager.BUY_SUCCESS, (int)_itemInfoBuy.gold.Value, false);
            SetItemReceived(_itemInfoBuy.itemType, _itemInfoBuy.id);

            var index = Singleton<ShopManager>.Instance.IndexCategory;
            Singleton<Config>.Instance.Gold = gold;

            // Uses the same formatting as ShowGold.
            if (gold == 0)
            {
                txtGold.text = Utils.ConvertMoneyToString(gold);
            }
            else
            {
                txtGold.text = Utils.ConvertMoneyToString(gold)
                    .Replace(",", ".");
            }

            categories[index].IsResetScroll = false;
            categories[index].ShowItem();
            HideObjInfoItem();
            _itemInfoBuy = null;
        }

        /// <summary>
        /// Only HEAD, UPPER_BODY, LOWER_BODY and FOOT are marked, and any other item type leaves
        /// every list unchanged.
        /// </summary>
        private void SetItemReceived(ItemType itemType, string id)
        {
            switch (itemType)
            {
                case ItemType.HEAD:
                    UpdateValueReceived(Singleton<ShopManager>.Instance.ShopHeadDatas, id);
                    break;
                case ItemType.UPPER_BODY:
                    UpdateValueReceived(Singleton<ShopManager>.Instance.ShopUpperBodyDatas, id);
                    break;
                case ItemType.LOWER_BODY:
                    UpdateValueReceived(Singleton<ShopManager>.Instance.ShopLowerBodyDatas, id);
                    break;
                case ItemType.FOOT:
                    UpdateValueReceived(Singleton<ShopManager>.Instance.ShopFootDatas, id);
                    break;
            }
        }

        /// <summary>
        /// Flags every matching item in the type list and the first match in ShopClothesDatas,
        /// which must contain the id.
        /// </summary>
        private void UpdateValueReceived(List<ItemInfo> shopDatas, string id)
        {
            foreach (var item in shopDatas.Where(item => item.id.Equals(id)))
            {
                item.received = true;
            }

            Singleton<ShopManager>.Instance.ShopClothesDatas.Find(x => x.id.Equals(id)).received = true;
        }

        /// <summary>
        /// With isDefault, the equipped skin for bodyPos is copied in and itemID is ignored. If
        /// nothing is equipped there, SkinShopCurrent keeps its old value.
        /// </summary>
        public void SetSkinShopCurrent(BodyPositionEnum bodyPos, string itemID, bool isDefault = false)
        {
            if (isDefault)
            {
                foreach (var part in Singleton<SkinManager>.Instance.SkinUsers.Where(part => part.Key == bodyPos))
                {
                    Singleton<ShopManager>.Instance.SkinShopCurrent[bodyPos] = part.Value;
                }
            }
            else
            {
                Singleton<ShopManager>.Instance.SkinShopCurrent[bodyPos] = itemID;
            }
        }

        /// <summary>
        /// Drops the trial selection. It restores parts through the first category and redraws the
        /// current category type with IsResetScroll false. Then it clears previews, calls
        /// SetDicSkin, and redraws the equipped skins and default stats.
        /// </summary>
        private void OnClickReset()
        {
            ItemInfoCurrent = null;
            var categoryIndex = Singleton<ShopManager>.Instance.IndexCategory;
            var typeIndex = Singleton<ShopManager>.Instance.IndexTypeCategoryCurrent;
            categories[0].ResetPartCharacter();
            categories[categoryIndex].IsResetScroll = false;
            categoryTypes[typeIndex].LoadCategory();

            foreach (var item in previewItems)
            {
                item.HideItem();
            }

            Singleton<SkinManager>.Instance.SetDicSkin(Singleton<SkinManager>.Instance.SkinUsers,
                Singleton<ShopManager>.Instance.SkinShopCurrent);
            LoadCurrentSkin();
            LoadStatsDefault();
            HideObjInfoItem();
        }

        /// <summary>
        /// Leaves the shop: it removes the Shop scene, calls SetNotUseKeyCode and shows the global
        /// UI again.
        /// </summary>
        private void OnClickCancel()
        {
            Singleton<SceneBase>.Instance.RemoveScene("Shop");
            Singleton<Config>.Instance.SetNotUseKeyCode();
            UIGlobal.Instance.ShowUIAll();
        }
    }
}
