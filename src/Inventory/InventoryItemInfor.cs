/*
 * Drives a standalone item detail popup that sets itself as the static Instance in Awake and hides
 * itself when its close button is clicked. SetItemData copies an item's name, description and
 * amount (with a label prefix) into the text fields and swaps in the given sprites.
 */
using DraneTia.APIDataType;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Inventory
{
    public class InventoryItemInfor : MonoBehaviour
    {
        public static InventoryItemInfor Instance;
        [SerializeField] private TMP_Text txtItemName;
        [SerializeField] private TMP_Text txtItemDescription;
        [SerializeField] private TMP_Text txtItemNumber;
        [SerializeField] private Image itemImage;
        [SerializeField] private Image frameImage;
        [SerializeField] private Button closeBtn;

        void Awake()
        {
            Instance = this;
            closeBtn.onClick.AddListener(CloseClick);
            
        }

        void CloseClick()
        {
            // Only deactivates the popup; Instance still points at it, and its contents stay until
            // the next SetItemData call.
            this.gameObject.SetActive(false);
        }

        public void SetItemData(Item data, Sprite itemSprite, Sprite frameSprite)
        {
            if (txtItemName)
            {
                txtItemName.text = data.itemName;
            }
            if (txtItemNumber)
            {
                txtItemNumber.text = $"Số lượng : {data.amount}";
            }
            if (txtItemDescription)
            {
                txtItemDescription.text = data.description;
            }
            // Unity's implicit bool check skips missing images and null sprites, so a null sprite
            // leaves the previous picture in place.
            if (itemImage && itemSprite)
            {
                itemImage.sprite = itemSprite;
            }
            if (frameImage && frameSprite)
            {
                frameImage.sprite = frameSprite;
            }

        }
    }
}
