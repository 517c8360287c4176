/*
 * Shows where an item can be obtained. The source's enum value is used as an index into both the
 * name list and the image list, and only the matching image is shown.
 */
using Brirovel.Common.Enum;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ShopSourceReceive : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI txtName;
    [SerializeField]
    private List<GameObject> imgs;

    /// <summary>
    /// Display names in enum order; a source value of 2 or more is out of range here.
    /// </summary>
    private List<string> _names = new List<string>
    {
        "Cửa hàng", "Đấu trường toán học"
    };

    public void Init(ItemSourceEnum indexSoure)
    {
        int index = (int) indexSoure;
        this.txtName.text = this._names[index];
        ShowImage(index);        
    }

    private void ShowImage(int index)
    {
        foreach(GameObject img in imgs)
        {
            img.SetActive(false);
        }
        this.imgs[index].SetActive(true);
    }
}
