/*
 * Drives an inventory screen with two grids: a full grid under inventory1 and a second grid under
 * inventory2 that is shown together with the itemInfor detail area. Tab buttons call
 * SetInventoryUI, which toggles the panels, destroys the previous cells and records the mode, and
 * then fill inventory1 with one InventoryItem per entry plus empty cells up to 30. Clicking an
 * item calls back through the static Instance. The parameterless ItemListDataHandle switches to
 * window mode and moves the cells into inventory2, then ShowItemInfor fills the detail fields.
 * curMode, emptyCells and the btns list of the ButtonStatusControl on inventory1 carry state
 * between these calls.
 */
using System.Collections.Generic;
using DraneTia.APIDataType;
using DraneTia.Function;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Inventory
{
    public class InventoryHandle : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so it points at the most recently awoken handler; InventoryItem cells
        /// reach the handler only through it.
        /// </summary>
        public static InventoryHandle Instance;
        [SerializeField] private Button AllBtn;
        [SerializeField] private Button fashionBtn;
        [SerializeField] private Button backBtn;
        [SerializeField] private Button otherBtn;
        [SerializeField] private InventoryItem ItemInventorySample;
        [SerializeField] private GameObject EmptyCell;
        [SerializeField] private Transform inventory1;
        [SerializeField] private Transform inventory2;
        [SerializeField] private GameObject itemInfor;
        [SerializeField] private Image itemSelectIcon;
        [SerializeField] private Image SelectFrame;
        [SerializeField] private TMP_Text txtItemSelectNumber;
        [SerializeField] private TMP_Text txtDescription;
        [SerializeField] private TMP_Text txtItemName;
        [SerializeField] private List<Sprite> itemImageRs = new List<Sprite>();
        [SerializeField] private List<Sprite> FrameRs = new List<Sprite>();
        /// <summary>
        /// Total slots per page; EmptyCellSpawer pads the grid up to this count.
        /// </summary>
        private const int CAPACITY_INVENTORY = 30;
        private const string TEXT_DEFAULT = "Số lượng : ";
        /// <summary>
        /// Starts as UNKNOW, so an item click before any tab has been chosen does not switch to
        /// window mode.
        /// </summary>
        private INVENTORY_MODE curMode = INVENTORY_MODE.UNKNOW;
        /// <summary>
        /// Tracks spawned placeholder cells so ResetInventory can destroy them, since they are not
        /// InventoryItem objects and its search by type would miss them.
        /// </summary>
        private readonly List<GameObject> emptyCells = new List<GameObject>();

        /// <summary>
        /// Listeners are registered here because Unity runs Awake before OnEnable, and OnEnable
        /// invokes AllBtn, which would otherwise trigger nothing.
        /// </summary>
        void Awake()
        {
            Instance = this;
            LoadingManager.Instance.Hide();
            AllBtn.onClick.AddListener(AllBtnClick);
            otherBtn.onClick.AddListener(OtherBtnClick);
            fashionBtn.onClick.AddListener(FashionBtnClick);
            backBtn.onClick.AddListener(BackBtnClick);
        }

        private void BackBtnClick()
        {
            SceneBase.Instance.RemoveScene("Inventory");
            Config.Instance.SetNotUseKeyCode();
        }

        /// <summary>
        /// Each time the screen becomes active it replays the All tab, so it reopens on a rebuilt
        /// full-mode list.
        /// </summary>
        void OnEnable()
        {
            AllBtn.onClick.Invoke();
        }

        void AllBtnClick()
        {
            SetInventoryUI(INVENTORY_MODE.FULL);
            // The InventoryManager list is read only when GetInventory invokes the callback, not
            // at click time.
            API.GetInventory(() => ItemListDataHandle(ToItems(InventoryManager.Instance.InventoryItemDatas)));
        }

        void OtherBtnClick()
        {
            SetInventoryUI(INVENTORY_MODE.FULL);
            API.GetInventory(() => ItemListDataHandle(ToItems(InventoryManager.Instance.InventoryTicketDatas)));
        }

        private static List<Item> ToItems(List<ItemInfo> itemInfos)
        {
            // Null amounts become 0 and the itemTier enum is cast to int, because InventoryItem
            // uses itemTier and index as positions in the frame and icon sprite lists.
            return itemInfos.ConvertAll(x => new Item
            {
                itemId = x.itemId,
                itemName = x.name,
                index = x.index,
                amount = x.amount ?? 0,
                description = x.description,
                itemTier = (int)x.itemTier
            });
        }

        void FashionBtnClick()
        {
            SetInventoryUI(INVENTORY_MODE.FULL);
            // Shows an all-empty page: with zero items, EmptyCellSpawer adds 30 placeholder cells.
            EmptyCellSpawer(0);
        }

        #region data_handle

        public void ItemListDataHandle(List<Item> dataList)
        {
            foreach (var item in dataList)
            {
                ItemDataHandle(item);
            }

            // Padding is added after the real items, so the placeholders come after them in
            // sibling order; for example, 12 items give 18 empty cells.
            EmptyCellSpawer(dataList.Count);
        }

        public void ItemListDataHandle()
        {
            // Acts only from full mode; a second click while already in window mode skips the
            // reset and the move, leaving only the detail update done by the caller.
            if (curMode != INVENTORY_MODE.FULL) return;
            SetInventoryUI(INVENTORY_MODE.WINDOW);
            // Moves each remaining child of inventory1 into inventory2; always taking child 0
            // keeps their original order.
            while (inventory1.childCount > 0)
            {
                inventory1.GetChild(0).SetParent(inventory2);
            }
        }

        private void ItemDataHandle(Item data)
        {
            var itemInventory = InventoryItemSpawer();
            // Registering the cell with the ButtonStatusControl on inventory1 adds it to btns, and
            // ResetInventory removes it again before destroying the cell; if either component is
            // missing, registration is skipped.
            var buttonStatusControl = inventory1.GetComponent<ButtonStatusControl>();
            var buttonStatus = itemInventory.gameObject.GetComponent<ButtonStatus>();
            if (buttonStatus != null && buttonStatusControl != null)
            {
                buttonStatus.SetButtonStatusControl(buttonStatusControl);
                buttonStatusControl.btns.Add(buttonStatus);
            }
            itemInventory.SetItemInventory(data, itemImageRs, FrameRs);
        }

        private InventoryItem InventoryItemSpawer()
        {
            return Instantiate(ItemInventorySample, this.inventory1.transform);
        }

        public void EmptyCellSpawer(int ItemNumber)
        {
            // At or above capacity, no padding is added, so the loop count never goes negative.
            if (ItemNumber >= CAPACITY_INVENTORY) return;

            for (int i = 0; i < CAPACITY_INVENTORY - ItemNumber; i++)
            {
                emptyCells.Add(Instantiate(EmptyCell, this.inventory1.transform));
            }
        }

        private void ResetInventory()
        {
            foreach (var cell in emptyCells)
            {
                if (cell != null) Destroy(cell);
            }
            emptyCells.Clear();
            // FindObjectsOfType skips inactive objects, and SetInventoryUI toggles the panels
            // before calling this, so cells under the panel just shown are found but those under
            // the panel just hidden are not.
            var itemInventorys = FindObjectsOfType<InventoryItem>();
            if (itemInventorys == null) return;
            foreach (var item in itemInventorys)
            {
                var buttonStatusControl = inventory1.GetComponent<ButtonStatusControl>();
                var buttonStatus = item.gameObject.GetComponent<ButtonStatus>();
                if (buttonStatus != null && buttonStatusControl != null)
                {
                    buttonStatusControl.btns.Remove(buttonStatus);
                }
                Destroy(item.gameObject);
            }
        }
        #endregion

        #region item_info_handle

        public void ShowItemInfor(Item data, Sprite itemImage, Sprite frame)
        {
            // Shows the detail widgets before filling them; each field is set only when its
            // reference and the given sprite exist, so a null sprite keeps the previous image.
            SetHideItemInfor(false);

            if (itemSelectIcon != null && itemImage != null)
            {
                itemSelectIcon.sprite = itemImage;
            }
            if (frame != null && SelectFrame != null)
            {
                SelectFrame.sprite = frame;
            }
            if (txtItemSelectNumber)
            {
                txtItemSelectNumber.text = $"Số lượng : <color=white>{data.amount}</color>";
            }
            if (txtDescription != null)
            {
                txtDescription.text = data.description;
            }
            if (txtItemName != null)
            {
                txtItemName.text = data.itemName;
            }
        }

        void SetHideItemInfor(bool isHide)
        {
            // Toggles the parent containers of the frame and the name, not only those elements.
            SelectFrame?.transform.parent?.gameObject.SetActive(!isHide);
            txtDescription?.gameObject.SetActive(!isHide);
            txtItemSelectNumber?.gameObject.SetActive(!isHide);
            txtItemName?.transform.parent?.gameObject.SetActive(!isHide);
        }

        #endregion

        /// <summary>
        /// The order matters: panels are toggled first, then old cells are destroyed, then curMode
        /// is stored; an unhandled mode such as UNKNOW still resets the cells without changing
        /// which panel is visible.
        /// </summary>
        public void SetInventoryUI(INVENTORY_MODE mode)
        {
            switch (mode)
            {
                case INVENTORY_MODE.FULL:
                    itemInfor.SetActive(false);
                    inventory1.parent.parent.gameObject.SetActive(true);
                    inventory2.parent.parent.gameObject.SetActive(false);
                    break;
                case INVENTORY_MODE.WINDOW:
                    itemInfor.SetActive(true);
                    inventory1.parent.parent.gameObject.SetActive(false);
                    inventory2.parent.parent.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }

            ResetInventory();
            curMode = mode;
        }
    }
}
