/*
 * Fills one shop grid entry from an ItemInfo and turns a press on it into a try-on toggle. Init
 * copies the item's sprite, name, price, tier background, badges, type icon and stats into the
 * prefab's UI, and keeps the item, its PartChange and its index for later. A pointer press runs
 * OnClickChangePart, which previews the part on the character and marks this entry selected. A
 * second press on a selected entry puts back the body position's default part. It then asks UIShop
 * to recompute the outfit totals and shows how far they differ from the defaults.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Shop
{
    /// <summary>
    /// One entry in the shop list. It has to be given its data through Init before it is pressed,
    /// because OnClickChangePart reads ItemData, _shopPart and _index.
    /// </summary>
    public class ShopItem : MonoBehaviour, IPointerDownHandler
    {
        [SerializeField] private GameObject objSelected;
        [SerializeField] private GameObject objHot;
        [SerializeField] private GameObject objNew;

        [SerializeField] private TextMeshProUGUI txtName;
        [SerializeField] private TextMeshProUGUI txtGold;
        [SerializeField] private TextMeshProUGUI txtSilver;

        [SerializeField] private TextMeshProUGUI txtStatsLucky;
        [SerializeField] private TextMeshProUGUI txtStatsStrength;
        [SerializeField] private TextMeshProUGUI txtStatsIntelligence;
        [SerializeField] private TextMeshProUGUI txtStatsReliability;

        [Header("Button")]
        [SerializeField] private Button btnChangeItem;

        [Header("Image Item")]
        [SerializeField] private Image imgItem;

        [Header("List Object")]
        [SerializeField] private List<GameObject> icons = new List<GameObject>();
        [SerializeField] private List<GameObject> backGrounds = new List<GameObject>();

        [SerializeField] private Common.ListImage imgItems;

        private PartChange _shopPart;
        private int _index;
        private Brirovel.Common.Enum.ItemType _itemType;

        private int _statsLucky;
        private int _statsStrength;
        private int _statsIntelligence;
        private int _statsReliability;

        /// <summary>
        /// Toggled by each press in OnClickChangePart, so it tells that handler whether this press
        /// equips the item or puts the default back.
        /// </summary>
        public bool IsSelected { get; set; }

        public ItemInfo ItemData { get; private set; }

        private void Start()
        {

        }

        /// <summary>
        /// The item type is turned into an index once, and that index picks both the sprite group
        /// and the type icon. SetHot runs after SetNew so that a hot badge can switch the new badge
        /// off. Both itemData.itemType and the itemType argument are used: the first for visuals
        /// and the body position, the second is passed to UIShop.HideSelected.
        /// </summary>
        public void Init(ItemInfo itemData, PartChange shopPartChange, Brirovel.Common.Enum.ItemType itemType)
        {
            int indexItem = Singleton<ShopManager>.Instance.ConvertItemTypeToIndex(itemData.itemType);
            imgItem.sprite = imgItems.ImgShopItems[indexItem].img[itemData.index];
            txtName.text = itemData.name;
            HideSilver();
            SetGold(itemData.gold);
            SetBackground((int)itemData.itemTier);
            SetNew(itemData.isNew);
            SetHot(itemData.isHot);
            SetIcon(indexItem);
            SetStats(itemData.customAttribute);
            ItemData = itemData;
            _shopPart = shopPartChange;
            _index = itemData.index;
            _itemType = itemType;
        }

        /// <summary>
        /// Each stat is looked up by its ShopManager key. A missing key leaves the object null,
        /// Convert.ToInt32 turns that into 0 for the cached field, and the matching label is hidden
        /// instead of showing 0. The label takes the raw value's ToString, not the converted int.
        /// Reliability is looked up like the others, but nothing here compares it.
        /// </summary>
        private void SetStats(Dictionary<string, object> customAttribute)
        {
            customAttribute.TryGetValue(ShopManager.STATS_LUCKY, out object lucky);
            customAttribute.TryGetValue(ShopManager.STATS_STRENGTH, out object strength);
            customAttribute.TryGetValue(ShopManager.STATS_INTELLIGENCE, out object intlligence);
            customAttribute.TryGetValue(ShopManager.STATS_RELIABILITY, out object reliability);

            _statsLucky = System.Convert.ToInt32(lucky);
            _statsStrength = System.Convert.ToInt32(strength);
            _statsIntelligence = System.Convert.ToInt32(intlligence);
            _statsReliability = System.Convert.ToInt32(reliability);

            if (lucky != null)
                txtStatsLucky.text = lucky.ToString();
            else
                txtStatsLucky.gameObject.SetActive(false);

            if (strength != null)
                txtStatsStrength.text = strength.ToString();
            else
                txtStatsStrength.gameObject.SetActive(false);

            if (intlligence != null)
                txtStatsIntelligence.text = intlligence.ToString();
            else
                txtStatsIntelligence.gameObject.SetActive(false);

            if (reliability != null)
                txtStatsReliability.text = reliability.ToString();
            else
                txtStatsReliability.gameObject.SetActive(false);

        }

        /// <summary>
        /// The tier's integer value is used as a position in backGrounds, so the list needs one
        /// entry per tier, in enum order. Every background is switched off first so that only one
        /// stays visible.
        /// </summary>
        private void SetBackground(int tier)
        {
            foreach (var item in backGrounds)
            {
                item.SetActive(false);
            }
            backGrounds[tier].SetActive(true);
        }

        /// <summary>
        /// For each of lucky, strength and intelligence, the difference is current total minus
        /// default total, and UIShop is given the current total, the absolute difference and its
        /// direction. Slots 0, 1 and 2 stand for the three stats. For example, current lucky 12 and
        /// default 15 give -3, which is sent as 3 with false. A difference of zero is sent as 0
        /// with true.
        /// </summary>
        private void CompareStats()
        {
            int lucky = UIShop.Instance.TotalStatsLuckyCurrent - UIShop.Instance.TotalStatsLuckyDefault;
            int strength = UIShop.Instance.TotalStatsStrengthCurrent - UIShop.Instance.TotalStatsStrengthDefault;
            int intelligence = UIShop.Instance.TotalStatsIntelligenceCurrent - UIShop.Instance.TotalStatsIntelligenceDefault;

            if (lucky != 0)
            {
                bool isIncreaseOrDecrease = lucky > 0 ? true : false;
                UIShop.Instance.UpdateStatsCompare(0,
                UIShop.Instance.TotalStatsLuckyCurrent,
                System.Math.Abs(lucky), isIncreaseOrDecrease);
            }
            else
            {
                UIShop.Instance.UpdateStatsCompare(0,
                UIShop.Instance.TotalStatsLuckyCurrent,
                0, true);
            }

            if (strength != 0)
            {
                bool isIncreaseOrDecrease = strength > 0 ? true : false;
                UIShop.Instance.UpdateStatsCompare(1,
                UIShop.Instance.TotalStatsStrengthCurrent,
                System.Math.Abs(strength), isIncreaseOrDecrease);
            }
            else
            {
                UIShop.Instance.UpdateStatsCompare(1,
                UIShop.Instance.TotalStatsStrengthCurrent,
                0, true);
            }

            if (intelligence != 0)
            {
                bool isIncreaseOrDecrease = intelligence > 0 ? true : false;
                UIShop.Instance.UpdateStatsCompare(2,
                    UIShop.Instance.TotalStatsIntelligenceCurrent,
                    System.Math.Abs(intelligence), isIncreaseOrDecrease);
            }
            else
            {
                UIShop.Instance.UpdateStatsCompare(2,
                UIShop.Instance.TotalStatsIntelligenceCurrent,
                0, true);
            }
        }

        private void HideSilver()
        {
            txtSilver.gameObject.SetActive(false);
        }

        /// <summary>
        /// Uses the same "#,#" grouping with commas replaced by dots as SetGold.
        /// </summary>
        private void SetSilver(float silver)
        {
            txtSilver.text = string.Format("{0:#,#}", silver).Replace(",", ".");
        }

        /// <summary>
        /// "#,#" turns zero into an empty string, so zero is written out plainly. Any other value
        /// is grouped and its commas become dots: with a culture that groups by commas, 1234567
        /// becomes "1.234.567".
        /// </summary>
        private void SetGold(long? gold)
        {
            if (gold == 0)
                txtGold.text = gold.ToString();
            else
                txtGold.text = string.Format("{0:#,#}", gold).Replace(",", ".");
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
        /// A hot item hides the new badge, so when both flags are set only the hot badge shows.
        /// This only works because Init calls it after SetNew.
        /// </summary>
        private void SetHot(bool isHot)
        {
            if (isHot)
            {
                objNew.gameObject.SetActive(false);
                objHot.gameObject.SetActive(true);
                return;
            }
            objHot.gameObject.SetActive(false);
        }

        private void SetIcon(int indexItemType)
        {
            foreach (var icon in icons)
            {
                icon.SetActive(false);
            }
            icons[indexItemType].SetActive(true);
        }

        /// <summary>
        /// Registers this entry's highlight object with UIShop as the selected one, as well as
        /// showing it.
        /// </summary>
        public void ShowObjSelected()
        {
            UIShop.Instance.SelectedObj = objSelected;
            objSelected.SetActive(true);
        }

        public void HideObjSelected()
        {
            objSelected.SetActive(false);
        }

        private void ShowInfoItem()
        {
            UIShop.Instance.ShopItemInfo.Init(ItemData);
            UIShop.Instance.ShowObjInfoItem();
        }

        /// <summary>
        /// The preview, the clearing of other selections and the part load happen on every press.
        /// After that the branch on IsSelected either undoes this item, putting back the default
        /// part for its body position and closing the info panel, or selects it and opens the info
        /// panel. LoadTotalStatsCurrent runs before CompareStats because CompareStats reads
        /// UIShop's current totals.
        /// </summary>
        private void OnClickChangePart()
        {
            UIShop.Instance.ShowPreviewItem(ItemData);
            UIShop.Instance.HideSelected(ItemData, _itemType);
            ShowObjSelected();
            var bodyPos = Singleton<SkinManager>.Instance.ConvertItemTypeToBodyPos(ItemData.itemType);
            _shopPart.LoadPart(_index, bodyPos, ItemData.itemId);
            _shopPart.Index = _index;

            if (IsSelected)
            {
                IsSelected = false;
                UIShop.Instance.ItemInfoCurrent = null;
                UIShop.Instance.HideObjInfoItem();
                UIShop.Instance.LoadPartDefault(bodyPos);
                UIShop.Instance.SetSkinShopCurrent(bodyPos, ItemData.itemId, true);
                HideObjSelected();
            }
            else
            {
                IsSelected = true;
                ShowObjSelected();
                ShowInfoItem();
                UIShop.Instance.ItemInfoCurrent = ItemData;
                UIShop.Instance.SetSkinShopCurrent(bodyPos, ItemData.itemId, false);
            }

            UIShop.Instance.LoadTotalStatsCurrent();
            CompareStats();
        }

        /// <summary>
        /// Reacts as soon as the pointer goes down, not on release, and the whole toggle is in
        /// OnClickChangePart.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            OnClickChangePart();
        }
    }
}
