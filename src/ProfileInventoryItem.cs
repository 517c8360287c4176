/*
 * Renders one inventory slot in the profile row. Init with an item shows that item's sprite and a
 * tier background. Init without arguments turns the slot into an empty placeholder with the image
 * and all backgrounds hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileInventoryItem : MonoBehaviour
{
     [SerializeField] private Common.ListImage listImg;
     [SerializeField] private GameObject bgBlank;
     [SerializeField] private Image img;
     [SerializeField] private List<GameObject> backgrounds;
     public void Init(ItemInfo itemInfo)
     {
          HideBgBlank();
          ShowImage();
          // Item type maps to a row of ListImage sprites. Tickets translate their index through
          // ConvertTiketToIndex, while other types use itemInfo.index directly.
          int type = Singleton<InventoryManager>.Instance.ConvertItemTypeToIndex(itemInfo.itemType);
          if (itemInfo.itemType == Brirovel.Common.Enum.ItemType.TICKET)
          {
               img.sprite = listImg.ImgShopItems[type].img[Singleton<InventoryManager>.Instance.ConvertTiketToIndex(itemInfo.index)];
          }
          else
          {
               img.sprite = listImg.ImgShopItems[type].img[itemInfo.index];
          }
          SetBackGrounds(itemInfo.itemTier);
     }
     public void Init()
     {
          HideImage();
          HideBackground();
          ShowBgBlank();
     }
     private void SetBackGrounds(Brirovel.Common.Enum.ItemTier tier)
     {
          // The tier's numeric value indexes backgrounds, so the list order must follow ItemTier
          // values; all backgrounds are hidden first so that only one shows.
          int index = (int)tier;
          HideBackground();
          backgrounds[index].SetActive(true);
     }
     private void HideBackground()
     {
          foreach(var background in backgrounds)
          {
               background.SetActive(false);
          }
     }
     private void ShowImage() => img.gameObject.SetActive(true);
     private void HideImage() => img.gameObject.SetActive(false);
     private void ShowBgBlank() => bgBlank.SetActive(true);
     private void HideBgBlank() => bgBlank.SetActive(false);
}
