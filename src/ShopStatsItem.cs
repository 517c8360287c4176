/*
 * Fills rows of stat labels, each row addressed by one index across four parallel lists: the value
 * text, a comparison text, an up icon and a down icon. Init sets the value and then the
 * comparison, while CompareStas updates only the comparison.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopStatsItem : MonoBehaviour
{
    [SerializeField]
    private List<TextMeshProUGUI> listTxtStats;
    [SerializeField]
    private List<TextMeshProUGUI> listTxtStatsCompare;
    [SerializeField]
    private List<GameObject> listIconUp;
    [SerializeField]
    private List<GameObject> listIconDown;

    

    public void Init(int index, int stats, int statsCompare = 0, bool isUp = true)
    {
        //Set Stast
        this.listTxtStats[index].text = stats.ToString();
        CheckIconCompare(isUp, index);
        CompareStats(statsCompare, index);
    }

    public void CompareStas(int index, int statsCompare, bool isUp)
    {        
        CheckIconCompare(isUp, index);
        CompareStats(statsCompare, index);
    }

    private void CheckIconCompare(bool isUp, int index)
    {
        // Both icons are hidden first so at most one shows; the comparison text then takes
        // ShopManager's up or down colour.
        HideIconCompare(index);
        if (isUp)
        {
            listIconUp[index].SetActive(true);
            this.listTxtStatsCompare[index].color = ShopManager.COLOR_UP;
            return;
        }
        listIconDown[index].SetActive(true);
        this.listTxtStatsCompare[index].color = ShopManager.COLOR_DOWN;
    }

    private void CompareStats(int statsCompare, int index)
    {
        // A comparison of zero hides the text and both icons, undoing what CheckIconCompare just
        // turned on, which is why CompareStats runs second.
        if(statsCompare == 0)
        {
            this.listTxtStatsCompare[index].gameObject.SetActive(false);
            HideIconCompare(index);
            return;
        }
        this.listTxtStatsCompare[index].gameObject.SetActive(true);
        this.listTxtStatsCompare[index].text = statsCompare.ToString();
    }

    private void HideIconCompare(int index)
    {
        listIconUp[index].gameObject.SetActive(false);
        listIconDown[index].gameObject.SetActive(false);
    }
}
