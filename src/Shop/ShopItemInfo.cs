/*
 * Shows the detail panel for one shop item and starts a purchase from it. UIShop calls Init with
 * the chosen ItemInfo. Init fills in the picture, name, tier colours and decorations, level,
 * reliability, the sources the item comes from, price and badges. It also shows each of three
 * stats next to how far it is from the default stats for that body position. The buy button checks
 * the player's gold against the item's price and then asks UIShop to show either a confirmation
 * popup or a refusal popup.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Brirovel.Common.Enum;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Shop
{
    public class ShopItemInfo : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI txtName;
        [SerializeField] private TextMeshProUGUI txtType;
        [SerializeField] private TextMeshProUGUI txtLevel;
        [SerializeField] private TextMeshProUGUI txtWeight;
        [SerializeField] private TextMeshProUGUI txtReliability;
        [SerializeField] private TextMeshProUGUI txtGold;
        [SerializeField] private TextMeshProUGUI txtDescription;

        [Header("GameObjet")]
        [SerializeField] private GameObject objHot;
        [SerializeField] private GameObject objNew;
        [SerializeField] private GameObject objLevel;
        [SerializeField] private GameObject objStatus;
        [SerializeField] private GameObject objWeight;
        [SerializeField] private GameObject objEquiped;
        [SerializeField] private GameObject objNotEquiped;
        [SerializeField] private ShopStatsItem statsItem;
        [SerializeField] private ColorName color;

        [Header("Button")]
        [SerializeField] private Button btnBuy;
        [SerializeField] private Button btnSendGift;

        [Header("List")]
        [SerializeField] private List<ShopSourceReceive> sourceReceives;
        [SerializeField] private List<GameObject> bgTitles, wingRigths, wingLefts, status, backgrounds;

        [Header("Image")]
        [SerializeField] private Image imgItem;
        [SerializeField] private Image iconItem;
        [SerializeField] private Common.ListImage imgItems;

        private int _statsLucky;
        private int _statsStrength;
        private int _statsIntelligence;
        private int _statsReliability;

        /// <summary>
        /// The item last passed to Init, which OnClickBuy needs for the purchase and its price.
        /// </summary>
        private ItemInfo _itemInfo;

        /// <summary>
        /// Hooks up the listener once, while Init may run many times for different items. Sending a
        /// gift stays off for every item.
        /// </summary>
        void Start()
        {
            btnBuy.onClick.AddListener(OnClickBuy);
            btnSendGift.interactable = false;
        }

        /// <summary>
        /// Every Init call sets each part of the panel again, so nothing from the previously shown
        /// item carries over. SetHot runs after SetNew so that a hot badge can switch the new badge
        /// off.
        /// </summary>
        public void Init(ItemInfo itemInfo)
        {
            _itemInfo = itemInfo;
            var skinShopCurrent = Singleton<ShopManager>.Instance.ConvertItemTypeToIndex(itemInfo.itemType);
            imgItem.sprite = imgItems.ImgShopItems[skinShopCurrent].img[itemInfo.index];
            txtName.text = itemInfo.name;
            SetIconTitle(itemInfo.itemType, itemInfo.itemTier);
            SetDescription(itemInfo.description);
            SetLevel(itemInfo.level);
            SetReliability(itemInfo.customAttribute);
            SetSourceReceive(itemInfo.itemSources);
            SetGold(itemInfo.gold);
            SetNew(itemInfo.isNew);
            SetHot(itemInfo.isHot);
            SetTier(itemInfo.itemTier);
            SetStats(itemInfo.customAttribute, itemInfo.itemType);
        }

        /// <summary>
        /// The item type chooses the icon group and the tier chooses the icon inside it, so each
        /// group needs one icon per tier.
        /// </summary>
        private void SetIconTitle(ItemType itemType, ItemTier itemTier)
        {
            var skinShopCurrent = Singleton<ShopManager>.Instance.ConvertItemTypeToIndex(itemType);
            var indexTitle = (int)itemTier;
            iconItem.sprite = imgItems.ImgIcoClothesTypes[skinShopCurrent].iconTiers[indexTitle];

        }


        /// <summary>
        /// The same value is written on both sides of the slash, and a missing key shows as "0/0".
        /// </summary>
        private void SetReliability(Dictionary<string, object> customAttribute)
        {
            customAttribute.TryGetValue(ShopManager.STATS_RELIABILITY, out object reliability);
            txtReliability.text = (reliability ?? 0).ToString() + "/" + (reliability ?? 0).ToString();
        }

        private void SetDescription(string description)
        {
            txtDescription.text = description.ToString();
        }

        private void SetLevel(int level)
        {
            if (level <= 0)
            {
                objLevel.SetActive(false);
            }
            else
            {
                objLevel.SetActive(true);
                txtLevel.text = level.ToString();
            }
        }

        /// <summary>
        /// Slot i is shown only if one of the item's sources has the integer value i, so slots must
        /// follow the ItemSourceEnum order. An empty list hides every slot. A source listed twice
        /// calls Init on its slot twice.
        /// </summary>
        private void SetSourceReceive(List<ItemSourceEnum> sources)
        {
            for (int i = 0; i < sourceReceives.Count; i++)
            {
                var source = sourceReceives[i];
                source.gameObject.SetActive(false);
                foreach (var item in sources)
                {
                    if ((int)item == i)
                    {
                        source.gameObject.SetActive(true);
                        source.Init(item);
                    }
                }
            }
        }

        /// <summary>
        /// Each stat is compared with the default stats for the item's body position. A stat
        /// missing from the item counts as 0, and Convert.ToInt32 also turns a missing default into
        /// 0. For example, item lucky 5 and default 3 give 2 with an increase. Item 1 and default 4
        /// give 3 with a decrease. A difference of zero counts as an increase.
        /// </summary>
        private void SetStats(Dictionary<string, object> customAttribute, ItemType itemType)
        {
            var bodyPos = Singleton<SkinManager>.Instance.ConvertItemTypeToBodyPos(itemType);
            var statsDefault = UIShop.Instance.GetStatsDefault(bodyPos);
            customAttribute.TryGetValue(ShopManager.STATS_LUCKY, out object statsLucky);
            customAttribute.TryGetValue(ShopManager.STATS_STRENGTH, out object statsStrength);
            customAttribute.TryGetValue(ShopManager.STATS_INTELLIGENCE, out object statsIntelligence);

            statsDefault.TryGetValue(ShopManager.STATS_LUCKY, out object statsLuckyRef);
            statsDefault.TryGetValue(ShopManager.STATS_STRENGTH, out object statsStrengthRef);
            statsDefault.TryGetValue(ShopManager.STATS_INTELLIGENCE, out object statsIntelligenceRef);

            _statsLucky = 0;
            _statsStrength = 0;
            _statsIntelligence = 0;
            if (statsLucky != null)
                _statsLucky = System.Convert.ToInt32(statsLucky);
            if (statsStrength != null)
                _statsStrength = System.Convert.ToInt32(statsStrength);
            if (statsIntelligence != null)
                _statsIntelligence = System.Convert.ToInt32(statsIntelligence);

            var lucky = _statsLucky - System.Convert.ToInt32(statsLuckyRef);
            var strength = _statsStrength - System.Convert.ToInt32(statsStrengthRef);
            var intelligence = _statsIntelligence - System.Convert.ToInt32(statsIntelligenceRef);

            bool isIncrease = lucky < 0 ? false : true;
            statsItem.Init(0, _statsLucky, System.Math.Abs(lucky), isIncrease);

            isIncrease = strength < 0 ? false : true;
            statsItem.Init(1, _statsStrength, System.Math.Abs(strength), isIncrease);

            isIncrease = intelligence < 0 ? false : true;
            statsItem.Init(2, _statsIntelligence, System.Math.Abs(intelligence), isIncrease);
        }

        /// <summary>
        /// "#,#" would turn zero into an empty string, so zero is written as is. Other values are
        /// grouped and their commas become dots, for example 25000 becomes "25.000".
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
        /// A hot item hides the new badge. This depends on Init calling it after SetNew.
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

        /// <summary>
        /// The tier's integer value indexes the name colours and four decoration lists. Each of
        /// them needs an entry for every tier, in enum order. Every list is cleared first so that
        /// exactly one item per list is visible.
        /// </summary>
        private void SetTier(ItemTier itemTier)
        {
            var index = (int)itemTier;
            txtName.color = color.colors[index];
            foreach (var item in backgrounds)
            {
                item.SetActive(false);
            }
            backgrounds[index].SetActive(true);

            foreach (var item in wingRigths)
            {
                item.SetActive(false);
            }
            wingRigths[index].SetActive(true);

            foreach (var item in wingLefts)
            {
                item.SetActive(false);
            }
            wingLefts[index].SetActive(true);

            foreach (var item in bgTitles)
            {
                item.SetActive(false);
            }
            bgTitles[index].SetActive(true);
        }

        /// <summary>
        /// A negative balance always fails. Otherwise the balance has to be at least the item's
        /// price.
        /// </summary>
        private bool CanBuy()
        {
            var goldPlayer = Singleton<Config>.Instance.Gold;
            if (goldPlayer >= 0)
            {
                if (goldPlayer >= _itemInfo.gold)
                    return true;
                else
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Only a purchase the player can afford stores the item with UIShop, and that happens
        /// before the confirmation popup opens. Both popups show the price cast to int.
        /// </summary>
        private void OnClickBuy()
        {
            var isBuy = CanBuy();
            if (isBuy)
            {
                UIShop.Instance.SetItemBuy(_itemInfo);
                UIShop.Instance.ShowPopup(ShopManager.CONFIRM_BUY, (int)_itemInfo.gold, isBuy);
                return;
            }

            UIShop.Instance.ShowPopup(ShopManager.CAN_NOT_BUY, (int)_itemInfo.gold, isBuy);
        }
    }
}
