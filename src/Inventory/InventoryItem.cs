/*
 * Represents one cell in the inventory grid. InventoryHandle spawns it and calls SetItemInventory,
 * which picks the frame and icon sprites by the item's tier and index and shows the amount;
 * clicking the cell switches the handler to window mode and shows the stored item's details.
 */
using System.Collections.Generic;
using DraneTia.APIDataType;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Inventory
{
    public class InventoryItem : MonoBehaviour
    {
        [SerializeField] private Image itemIcon;
        [SerializeField] private Image frame;
        [SerializeField] private TMP_Text txtItemNumber;
        private Item itemInvetoryData;
        private Button ItemInforBtn;

        void Awake()
        {
            // The Button is optional; without it the cell still shows data but reacts to no
            // clicks.
            ItemInforBtn = this.gameObject.GetComponent<Button>();
            ItemInforBtn?.onClick.AddListener(ItemInforClick);
        }

        void ItemInforClick()
        {
            // Switching mode comes first because it activates the itemInfor area that
            // ShowItemInfor then fills; until SetItemInventory has run, there is no data to show.
            InventoryHandle.Instance?.ItemListDataHandle();
            if (itemInvetoryData != null)
            {
                InventoryHandle.Instance?.ShowItemInfor(itemInvetoryData, itemIcon.sprite, frame.sprite);
            }
        }

        public void SetItemInventory(Item data, List<Sprite> itemRS, List<Sprite> frameRS)
        {
            // itemTier and index must be valid positions in frameRS and itemRS (for example, tier
            // 2 selects the third frame), because List indexing throws on an out-of-range value
            // before the null check runs.
            if (frame != null && frameRS[data.itemTier] != null)
            {
                frame.sprite = frameRS[data.itemTier];
            }
            if (itemIcon != null && itemRS[data.index] != null)
            {
                itemIcon.sprite = itemRS[data.index];
            }
            if (txtItemNumber)
            {
                txtItemNumber.text = $"{data.amount}";
            }
            itemInvetoryData = data;

        }  
    }
}
