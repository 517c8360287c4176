/*
 * Drives one top-level shop tab. Start wires the button at position index to LoadCategory.
 * LoadCategory clears the shop UI, stores index in ShopManager, highlights this tab, and hides the
 * shared selected object. For the Clothes type it shows the item panel and sub-categories with the
 * first sub-category on; for any other type it hides them and shows the status panel with
 * ShopManager.NOT_BUY.
 */
using Brirovel.Common.Enum;
using Shop;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopCategoryType : MonoBehaviour
{
    [SerializeField]
    private Brirovel.Common.Enum.CategoryType categoryType = Brirovel.Common.Enum.CategoryType.Clothes;
    [SerializeField]
    private int index = 0;
    [SerializeField]
    private List<ShopCategories> categories = new List<ShopCategories>();
    [SerializeField]
    private Image imgCategoryType;
    [SerializeField]
    private TextMeshProUGUI txtCategoryType;
    [SerializeField]
    private GameObject objSelected;

    [Header("List")]
    [SerializeField]
    private List<Button> buttons;

    private void Start()
    {
        // The buttons list is indexed by this tab's own index, so it needs at least index+1
        // entries.
        this.buttons[this.index].onClick.AddListener(LoadCategory);
    }

    public void LoadCategory()
    {
        UIShop.Instance.ResetData();
        ShopManager.Instance.IndexTypeCategoryCurrent = index;        
        LoadData();
        if (UIShop.Instance.SelectedObj != null)
        {
            UIShop.Instance.SelectedObj.SetActive(false);
        }
    }

    private void LoadData()
    {
        if (this.categoryType == CategoryType.Clothes)
        {
            UIShop.Instance.SetButtonCategoryTypeOff();
            ShowSelected();
            UIShop.Instance.ShowObjItemPanel();
            UIShop.Instance.ShowObjCategory();
            UIShop.Instance.HideObjStatus();
            UIShop.Instance.HideObjInfoItem(); 
            // Clothes needs at least one entry in categories; the first entry is shown, then all
            // sub-category buttons are reset, and after that the first is set on again.
            this.categories[0].ShowItem();
            SetOffButtonCateogry();
            this.categories[0].SetOn();
            return;
        }
        // Every tab is switched off through UIShop before ShowSelected highlights this one.
        UIShop.Instance.SetButtonCategoryTypeOff();
        ShowSelected();
        UIShop.Instance.HideObjItemPanel();
        UIShop.Instance.HideObjCategory();
        UIShop.Instance.ShowObjStatus();
        UIShop.Instance.SetStatus(ShopManager.NOT_BUY);
    }

    public void SetOffButtonCateogry()
    {
        foreach (ShopCategories shopCategories in this.categories)
        {
            shopCategories.SetOff();
        }
    }

    public void ShowSelected()
    {
        this.objSelected.SetActive(true);
        // Highlight colour written as 0–255 channel values divided into the 0–1 range Unity uses.
        this.imgCategoryType.color = new Color(82.0f/255, 225.0f/255, 238.0f/255, 1);
        this.txtCategoryType.color = new Color(82.0f / 255, 225.0f / 255, 238.0f / 255, 1);
    }
    public void HideSelected()
    {
        this.objSelected.SetActive(false);
        this.imgCategoryType.color = new Color(1, 1, 1, 1);
        this.txtCategoryType.color = new Color(1, 1, 1, 1);
    }
}
