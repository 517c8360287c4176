/*
 * Shows one item preview. ShowItem hides the icon, picks the sprite through ShopManager's
 * type-to-index mapping and the item's index, and lights the single effect background that matches
 * the tier; HideItem clears the image and effects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfilePreviewItem : MonoBehaviour
{
     [Header("Image Item")]
     [SerializeField] private Image imgItem;
     [SerializeField] private Common.ListImage imgItems;
     [SerializeField] private List<GameObject> bgEffects;
     [SerializeField] private GameObject icon;
     private void Start()
     {
          
     }

     public void ShowItem(ItemInfo itemData)
     {
          icon.SetActive(false);
          imgItem.gameObject.SetActive(true);
          int type = Singleton<ShopManager>.Instance.ConvertItemTypeToIndex(itemData.itemType);
          imgItem.sprite = imgItems.ImgShopItems[type].img[itemData.index];
          HideAllEffects();
          // The tier value indexes bgEffects, so its order must follow ItemTier. Unlike
          // ProfileInventoryItem, no ticket index conversion is done here.
          ShowEffects((int)itemData.itemTier);
     }
     
     private void ShowEffects(int index)
     {
          bgEffects[index].gameObject.SetActive(true);
     }
     
     private void HideAllEffects()
     {
          foreach (var bgEffect in bgEffects)
          {
               bgEffect.gameObject.SetActive(false);
          }
     }
     
     public void HideItem()
     {
          imgItem.gameObject.SetActive(false);
          HideAllEffects();
     }
}
