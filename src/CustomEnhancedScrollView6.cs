/*
 * Generic adapter that feeds a list into an EnhancedScroller using one cell prefab of fixed size.
 * Initialized stores the fill callback and reads the cell size from the prefab. Reload makes this
 * object the scroller's delegate, copies the data and reloads. The scroller then pulls the count,
 * the sizes and the cells back through the delegate methods.
 */
using System;
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

[Serializable]
public class CustomEnhancedScrollView6<TItem, TData> : IEnhancedScrollerDelegate where TItem : EnhancedScrollerCellView
{
    #region Variation
    private SmallList<TData> _data;
    
    public EnhancedScroller scroller;
    [SerializeField] private TItem cellViewPrefab;

    private Action<TItem, TData> _onFillDataToItem;
    #endregion

    #region Method
    /// <summary>
    /// Width for horizontal scrollers and height otherwise, so every cell gets this same size.
    /// </summary>
    private float heightPerCell;
    public void Initialized(Action<TItem, TData> onFillDataToItem)
    {
        _onFillDataToItem = onFillDataToItem;
        
        var rect = cellViewPrefab.GetComponent<RectTransform>().rect;
        
        if (scroller.scrollDirection == EnhancedScroller.ScrollDirectionEnum.Horizontal )
        {
            heightPerCell =  rect.width;
        }
        else
        {            
            heightPerCell =  rect.height;
        }
    }

    public void Reload(List<TData> datas)
    {
        scroller.Delegate = this;

        _data = new SmallList<TData>();

        for (var i = 0; i < datas.Count; i++)
        {
            _data.Add(datas[i]);
        }

        scroller.ReloadData();
    }

    public void AddVelocity(float amount)
    {
        // Assigns the velocity outright, replacing any current one.
        scroller.LinearVelocity = amount;
    }
    #endregion

    #region IEnhancedScrollerDelegate
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // _data is only created by Reload, so this must not be queried earlier.
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return heightPerCell;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        var item = scroller.GetCellView(cellViewPrefab) as TItem;
        _onFillDataToItem?.Invoke(item, _data[dataIndex]);

        return item;
    }
    #endregion
}
