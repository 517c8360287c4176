/*
 * Shows the large preview of a selected item. The sprite is picked by the item's type slot and
 * index, and one background effect is lit for its tier. ShowItem hides the placeholder icon;
 * HideItem hides the image and effects but leaves the icon as it is.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InventoryPreviewItem : MonoBehaviour
{
    [Header("Image Item")]
    [SerializeField] private Image imgItem;
    [SerializeField] private Common.ListImage imgItems;
    [SerializeField] private List<GameObject> bgEffects;
    [SerializeField] private GameObject icon;

    public void ShowItem(ItemInfo itemData)
    {
        icon.SetActive(false);
        imgItem.gameObject.SetActive(true);

        var index = InventoryManager.Instance.ConvertItemTypeToIndex(itemData.itemType);

        // Uses itemData.index directly with no ticket offset, so the index must be a valid
        // position within the type's sprite row.
        imgItem.sprite = imgItems.ImgShopItems[index].img[itemData.index];

        // All effects are hidden first so only the current tier's effect stays on. bgEffects needs
        // an entry for every tier value.
        HideAllEffects();
        ShowEffects((int)itemData.itemTier);
    }

    private void ShowEffects(int index)
    {
        bgEffects[index].gameObject.SetActive(true);
    }
    private void HideAllEffects()
    {
        foreach(var effect in bgEffects)
        {
            effect.gameObject.SetActive(false);
        }
    }
    public void HideItem()
    {
        imgItem.gameObject.SetActive(false);
        HideAllEffects();
    }
}
