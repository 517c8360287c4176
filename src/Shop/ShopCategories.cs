/*
 * Fills the shop list for one outfit category, when its tab button is clicked, with items not yet
 * received. A click clears the old ShopItem rows, highlights this tab, records the category index
 * on ShopManager, and spawns one ShopItem per unreceived entry, paired with the PartChange for its
 * body part. It then re-marks the item UIShop currently holds and switches UIShop between the item
 * panel and a bought-everything status. _shopItems holds only the rows from the latest fill, and
 * HideObjSelected and CheckBuyAll act on that list.
 */
using Brirovel.Common.Enum;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Shop
{
    [System.Serializable]
    public class MonitorData
    {
        /// <summary>
        /// Display data pairing a preview sprite with a 3D item object.
        /// </summary>
        public Sprite avatar;
        public GameObject item3d;
    }

    [System.Serializable]
    public class Character : MonitorData
    {
    }

    [System.Serializable]
    public class Ballon : MonitorData
    {
    }

    /// <summary>
    /// Inspector-filled lists of character and balloon display data.
    /// </summary>
    public class ItemInforList : MonoBehaviour
    {
        public List<Character> characters = new List<Character>();
        public List<Ballon> ballons = new List<Ballon>();
    }

    public class ShopCategories : MonoBehaviour
    {
        [SerializeField] private ItemType itemType;
        [SerializeField] private GameObject objSelected;
        [SerializeField] private Image icon;
        [SerializeField] private TextMeshProUGUI txtName;
        [SerializeField] private Transform content;
        [SerializeField] private ShopItem shopItem;
        [SerializeField] private Scrollbar scrollbar;
        /// <summary>
        /// Indexed by ShopManager.ConvertTypeToIndexPos, so it needs an entry for every position
        /// that method can return.
        /// </summary>
        [SerializeField] private List<PartChange> shopPartChanges;

        /// <summary>
        /// Setting this to false keeps the scroll position for one refill only; ResetScroll then
        /// sets it back to true.
        /// </summary>
        public bool IsResetScroll { get; set; } = true;

        private List<ShopItem> _shopItems = new List<ShopItem>();
        private Button _btn;

        void Awake()
        {
            _btn = GetComponent<Button>();
            _btn.onClick.AddListener(ShowItem);
        }

        public void ShowItem()
        {
            // Old rows are cleared and this tab highlighted before spawning, so the new rows never
            // mix with the previous category.
            ResetCatergories();
            ShowStatusButton();
            switch (itemType)
            {
                // The NONE tab shows all clothes. The part index is found per item from its own
                // type, unlike SpawnItem, which uses one index for the whole list.
                case ItemType.NONE:
                    Singleton<ShopManager>.Instance.IndexCategory = 0;
                    foreach (var item in Singleton<ShopManager>.Instance.ShopClothesDatas)
                    {
                        if (!item.received)
                        {
                            var index = Singleton<ShopManager>.Instance.ConvertTypeToIndexPos(item.itemType);
                            ShopItem obj = Instantiate(shopItem, content);
                            obj.Init(item, shopPartChanges[index], ItemType.NONE);
                            // The item currently held by UIShop is matched by itemId, so its
                            // selection mark survives a refill.
                            if (UIShop.Instance.ItemInfoCurrent != null)
                            {
                                if (UIShop.Instance.ItemInfoCurrent.itemId.Equals(item.itemId))
                                {
                                    obj.ShowObjSelected();
                                }
                            }
                            _shopItems.Add(obj);
                        }
                    }
                    break;
                case ItemType.HEAD:
                    Singleton<ShopManager>.Instance.IndexCategory = 1;
                    SpawnItem(ItemType.HEAD, Singleton<ShopManager>.Instance.ShopHeadDatas);
                    break;
                case ItemType.UPPER_BODY:
                    Singleton<ShopManager>.Instance.IndexCategory = 2;
                    SpawnItem(ItemType.UPPER_BODY, Singleton<ShopManager>.Instance.ShopUpperBodyDatas);
                    break;
                case ItemType.LOWER_BODY:
                    Singleton<ShopManager>.Instance.IndexCategory = 3;
                    SpawnItem(ItemType.LOWER_BODY, Singleton<ShopManager>.Instance.ShopLowerBodyDatas);
                    break;
                case ItemType.FOOT:
                    Singleton<ShopManager>.Instance.IndexCategory = 4;
                    SpawnItem(ItemType.FOOT, Singleton<ShopManager>.Instance.ShopFootDatas);
                    break;
                default:
                    break;
            }

            // Runs after spawning, so an empty result, with every item received, switches to the
            // BUY_ALL status.
            CheckBuyAll();
        }

        private void SpawnItem(ItemType itemType, List<ItemInfo> shopDatas)
        {
            // One index serves every entry, so shopDatas is expected to hold only items of
            // itemType.
            var index = Singleton<ShopManager>.Instance.ConvertTypeToIndexPos(itemType);
            foreach (var item in shopDatas)
            {
                if (!item.received)
                {
                    ShopItem obj = Instantiate(shopItem, content);
                    obj.Init(item, shopPartChanges[index], itemType);
                    if (UIShop.Instance.ItemInfoCurrent != null)
                    {
                        if (UIShop.Instance.ItemInfoCurrent.itemId.Equals(item.itemId))
                        {
                            obj.ShowObjSelected();
                        }
                    }
                    _shopItems.Add(obj);
                }
            }
        }

        public void CheckBuyAll()
        {
            if (_shopItems.Count <= 0)
            {
                UIShop.Instance.HideObjItemPanel();
                UIShop.Instance.ShowObjStatus();
                UIShop.Instance.SetStatus(ShopManager.BUY_ALL);
            }
            else
            {
                UIShop.Instance.ShowObjItemPanel();
                UIShop.Instance.HideObjStatus();
            }
        }

        /// <summary>
        /// Every row loses its visible mark, but IsSelected stays set on the row whose itemId
        /// matches shopItemInfo.
        /// </summary>
        public void HideObjSelected(ItemInfo shopItemInfo)
        {
            foreach (var item in _shopItems)
            {
                item.HideObjSelected();
                if (!item.ItemData.itemId.Equals(shopItemInfo.itemId))
                {
                    item.IsSelected = false;
                }
            }
        }

        private void ResetCatergories()
        {
            ResetScroll();
            // Destroy takes effect at the end of the frame, so the list is cleared separately to
            // drop references right away.
            var shopItems = content.GetComponentsInChildren<ShopItem>();
            if (shopItems != null)
            {
                foreach (var item in shopItems)
                {
                    Destroy(item.gameObject);
                }
            }
            _shopItems.Clear();
        }

        /// <summary>
        /// When IsResetScroll is true the scrollbar goes to 1; when false this call is skipped and
        /// the flag is re-armed, so only one refill keeps its position.
        /// </summary>
        private void ResetScroll()
        {
            if (IsResetScroll)
            {
                scrollbar.value = 1;
                return;
            }
            IsResetScroll = true;
        }

        /// <summary>
        /// Each PartChange has both its part and its index reset.
        /// </summary>
        public void ResetPartCharacter()
        {
            foreach (var item in shopPartChanges)
            {
                item.ResetPart();
                item.ResetIndex();
            }
        }

        private void ShowStatusButton()
        {
            // SetOn runs after the shared switch-off, so this tab ends up highlighted even if that
            // call also turns it off.
            UIShop.Instance.SetButtonCategoryOff();
            SetOn();
        }

        public void SetOn()
        {
            objSelected.SetActive(true);
            // Highlight tint shared by the label and the icon; SetOff restores both to white.
            txtName.color = new Color(82f / 255f, 225f / 255f, 238f / 255f, 1f);
            icon.color = new Color(82f / 255f, 225f / 255f, 238f / 255f, 1f);
        }

        public void SetOff()
        {
            objSelected.SetActive(false);
            txtName.color = new Color(1f, 1f, 1f, 1f);
            icon.color = new Color(1f, 1f, 1f, 1f);
        }
    }
}
