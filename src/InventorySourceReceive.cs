/*
 * Renders one entry of an item's sources as a label and an image, both chosen by the source enum's
 * integer value.
 */
using Brirovel.Common.Enum;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class InventorySourceReceive : MonoBehaviour
{
    private List<String> _names;
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private List<GameObject> imgs;

    /// <summary>
    /// The names are set in the constructor, which Unity runs when it creates the component. Only
    /// two names exist, so values 0 and 1 are valid.
    /// </summary>
    public InventorySourceReceive()
    {
        List<String> listName = new List<String>();
        listName.Add("Cửa hàng");
        listName.Add("Đấu trường toán học");
        _names = listName;
    }

    public void Init(ItemSourceEnum indexSoure)
    {
        var index = (int)indexSoure;
        // A value of 2 or more is outside _names and makes the indexer throw.
        txtName.text = _names[index].ToString();
        ShowImage(index);
    }

    /// <summary>
    /// All images are hidden before the one at index is shown, so imgs needs an entry at that
    /// position.
    /// </summary>
    private void ShowImage(int index)
    {
        foreach(var img in imgs)
        {
            img.SetActive(false);
        }

        imgs[index].SetActive(true);
    }
}
