/*
 * Drives a stats panel through four parallel lists indexed by stat row. Each row has a value text,
 * a comparison text, and up and down icons. Callers pass the row index along with the comparison
 * amount and direction.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class InventoryStatsItem : MonoBehaviour
{
    [SerializeField]
    private List<TextMeshProUGUI> listTxtStats;
    [SerializeField]
    private List<TextMeshProUGUI> listTxtStatsCompare;
    [SerializeField]
    private List<GameObject> listIconUp;
    [SerializeField]
    private List<GameObject> listIconDown;

    /// <summary>
    /// The index must be valid for all four lists. When statsCompare is 0, which is its default,
    /// the comparison text and both icons end up hidden.
    /// </summary>
    public void Init(int index, int stats, int statsCompare = 0, bool isUp = true)
    {
        listTxtStats[index].text = stats.ToString();

        CheckIconCompare(isUp, index);
        CompareStats(statsCompare, index);
    }

    /// <summary>
    /// Same as Init but leaves the main stat text unchanged.
    /// </summary>
    public void CompareStas(int index, int statsCompare, bool isUp)
    {
        CheckIconCompare(isUp, index);
        CompareStats(statsCompare, index);
    }

    private void CheckIconCompare(bool isUp, int index)
    {
        // Both icons are hidden first so that only the one matching the direction is visible.
        HideIconCompare(index);

        if (isUp)
        {
            listIconUp[index].SetActive(true);
            listTxtStatsCompare[index].color = InventoryManager.COLOR_UP;
        }
        else
        {
            listIconDown[index].SetActive(true);
            listTxtStatsCompare[index].color = InventoryManager.COLOR_DOWN;
        }
    }

    /// <summary>
    /// This runs after CheckIconCompare so that a zero comparison can hide the icon that was just
    /// shown. For example, Init(0, 12, 0) shows no arrow at all.
    /// </summary>
    private void CompareStats(int statsCompare, int index)
    {
        if (statsCompare == 0)
        {
            listTxtStatsCompare[index].gameObject.SetActive(false);

            HideIconCompare(index);
        }
        else
        {
            listTxtStatsCompare[index].gameObject.SetActive(true);
            listTxtStatsCompare[index].text = statsCompare.ToString();
        }
    }

    private void HideIconCompare(int index)
    {
        listIconUp[index].gameObject.SetActive(false);
        listIconDown[index].gameObject.SetActive(false);
    }
}
