/*
 * Shows one shop item's picture with a background effect chosen by its tier. ShopManager shifts
 * the item type to a zero-based index that picks the image list, and the item's own index picks
 * the sprite within that list.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopPreviewItem : MonoBehaviour
{
    [Header("Image Item")]
    [SerializeField]
    private Image imgItem;
    [SerializeField]
    private ListImage imgItems;
    [SerializeField]
    private List<GameObject> bgEffects;
    [SerializeField]
    private GameObject icon;

    private void Start()
    {
       
    }

    public void ShowItem(ItemInfo itemData)
    {
        icon.SetActive(false);
        this.imgItem.gameObject.SetActive(true);
        int index = ShopManager.Instance.ConvertItemTypeToIndex(itemData.itemType);
        imgItem.sprite = this.imgItems.ImgShopItems[index].img[itemData.index];
        HideAllEffects();
        // The tier's integer value indexes bgEffects directly; every effect is hidden first so
        // only this one shows.
        ShowEffects((int)itemData.itemTier);
    }

    private void ShowEffects(int index)
    {
        this.bgEffects[index].gameObject.SetActive(true);
    }

    private void HideAllEffects()
    {
        foreach(GameObject go in this.bgEffects)
        {
            go.gameObject.SetActive(false);
        }
    }

    public void HideItem()
    {
        this.imgItem.gameObject.SetActive(false);
        HideAllEffects();
    }
}
