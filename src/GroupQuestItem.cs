/*
 * Fills one EnhancedScroller cell that holds several quest rows.
 */
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class GroupQuestItem : EnhancedScrollerCellView
{
    [SerializeField] private List<BaseQuestItem> items;

    private void OnValidate()
    {
        // In the editor, gathers the child rows only when the list is empty.
        if (items.Count == 0)
        {
            items = GetComponentsInChildren<BaseQuestItem>().ToList();
        }
    }
    public void Init(List<DailyQuestItemData> datas)
    {
        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            // Shows one row per data item and hides the rest. With three rows and two items the
            // third row is hidden, and data past the row count is ignored.
            if (i < datas.Count)
            {
                item.gameObject.SetActive(true);
                item.Init(datas[i]);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }
}
