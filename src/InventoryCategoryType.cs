/*
 * Drives one top-level inventory tab and the category tabs under it. Start wires the button at
 * this tab's index to LoadCategory, which clears UIInventory data, stores the index in
 * InventoryManager.IndexTypeCategoryCurrent and rearranges panels: index 0 shows the category bar
 * and fills the first category, 3 hides the bar and fills the first category, and any other index
 * shows only blank slots.
 */
using System.Collections.Generic;
using Brirovel.Common.Enum;
using UnityEngine;
using UnityEngine.UI;

public class InventoryCategoryType : MonoBehaviour
{
    [SerializeField] private CategoryType categoryType = CategoryType.Clothes;
    [SerializeField] private int index;
    [SerializeField] private Image imgCategoryType;
    [SerializeField] private TMPro.TextMeshProUGUI txtCategoryType;
    [SerializeField] private GameObject objSelected;
    [Header("List")]
    [SerializeField] private List<Button> buttons;
    [SerializeField] private List<InventoryCategories> categories = new List<InventoryCategories>();

    void Start()
    {
        // buttons is a shared list; each instance hooks only the entry at its own index.
        buttons[index].onClick.AddListener(LoadCategory);
    }

    public void LoadCategory()
    {
        UIInventory.Instance.ResetData();
        // Must be set before LoadData, since InventoryCategories.ShowItem reads it to choose the
        // clothes or other path.
        Singleton<InventoryManager>.Instance.IndexTypeCategoryCurrent = index;
        LoadData();
        // Hides the highlight last recorded by InventoryItem.ShowObjSelected.
        if (UIInventory.Instance.SelectedObj != null)
        {
            UIInventory.Instance.SelectedObj.SetActive(false);
        }
    }

    void LoadData()
    {
        if (index == 0)
        {
            UIInventory.Instance.SetButtonCategoryTypeOff();
            ShowSelected();
            UIInventory.Instance.ShowObjItemPanel();
            UIInventory.Instance.ShowObjCategory();
            UIInventory.Instance.HideObjStatus();
            UIInventory.Instance.HideObjInfoItem();
            
            categories[0].ShowItem();
            SetOffButtonCateogry();
            // All category buttons are turned off first, so only categories[0] ends up
            // highlighted.
            categories[0].SetOn();
        }
        else if (index == 3)
        {
            UIInventory.Instance.SetButtonCategoryTypeOff();
            ShowSelected();
            UIInventory.Instance.HideObjCategory();
            UIInventory.Instance.HideObjStatus();
            UIInventory.Instance.HideObjInfoItem();
            
            categories[0].ShowItem();
        }
        else
        {
            SetOffButtonCateogry();
            UIInventory.Instance.SetButtonCategoryTypeOff();
            ShowSelected();
            UIInventory.Instance.HideObjCategory();
            UIInventory.Instance.HideObjInfoItem();
            
            categories[0].ShowItemBlank();
        }
    }

    public void SetOffButtonCateogry()
    {
        foreach (var category in categories)
        {
            category.SetOff();
        }
    }

    public void ShowSelected()
    {
        objSelected.SetActive(true);
        imgCategoryType.color = new Color(82f / 255f, 225f / 255f, 238f / 255f, 1);
        txtCategoryType.color = new Color(82f / 255f, 225f / 255f, 238f / 255f, 1);
    }

    public void HideSelected()
    {
        objSelected.SetActive(false);
        imgCategoryType.color = new Color(1, 1, 1, 1);
        txtCategoryType.color = new Color(1, 1, 1, 1);
    }
}
