/*
 * Adapts a list to an EnhancedScroller that uses one fixed-size cell type, filling each cell
 * through a callback supplied by the caller. Initialized must run first to store the callback and
 * measure the cell prefab. UpdateScrollView then copies the data, makes this object the scroller's
 * delegate and reloads; after that the scroller pulls counts, sizes and cells through the three
 * interface methods.
 */
using System;
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;

[System.Serializable]
public class CustomEnhancedScrollView1<TItem, TData> : IEnhancedScrollerDelegate where TItem : EnhancedScrollerCellView
{
    private SmallList<TData> _data;
    public EnhancedScroller scroller;
    public TItem cellViewPrefab;
    private Action<TItem, TData> _onFillDataToItem;

    private float heightPerCell;

    public void Initialized(Action<TItem, TData> onFillDataToItem)
    {
        _onFillDataToItem = onFillDataToItem;
        var rect = cellViewPrefab.GetComponent<RectTransform>().rect;
        // Uses the size along the scroll axis: width for horizontal scrollers, height otherwise.
        // Every cell gets this size.
        heightPerCell = scroller.scrollDirection == EnhancedScroller.ScrollDirectionEnum.Horizontal ? rect.width : rect.height;
    }

    public void UpdateScrollView(List<TData> datas)
    {
        // The delegate is attached here rather than in Initialized, so the scroller only queries
        // once _data exists.
        scroller.Delegate = this;

        // Copied into a new list, so later changes to the caller's list reach the scroller only on
        // the next call.
        _data = new();
        for (int i = 0; i < datas.Count; i++)
        {
            _data.Add(datas[i]);
        }

        scroller.ReloadData();
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return heightPerCell;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // Reuses a pooled cell when one is available, so the fill callback must reset every visual
        // on the item.
        var item = scroller.GetCellView(cellViewPrefab) as TItem;
        item.name = "Cell " + dataIndex;

        _onFillDataToItem?.Invoke(item, _data[dataIndex]);

        return item;
    }
}
