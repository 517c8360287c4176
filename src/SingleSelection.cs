/*
 * Keeps a group of SelectableElement objects to at most one selected. Each added element is handed
 * the shared OnSelectOne callback through OnSelectThis. When an element reports itself selected,
 * every other element is set to unselected and the reporter is remembered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SingleSelection
{
    SelectableElement selectedElement;
    List<SelectableElement> _elements;
    Action<SelectableElement> _onSelectOne;

    public List<SelectableElement> Elements { get => _elements; }

    public SingleSelection()
    {
        _elements = new List<SelectableElement>();
        // A single delegate instance is shared by all elements.
        _onSelectOne = OnSelectOne;
    }

    public SingleSelection(params SelectableElement[] selectables)
    {
        _elements = new List<SelectableElement>();
        _onSelectOne = OnSelectOne;

        foreach (var element in selectables)
        {
            Add(element);
        }
    }
    private void OnSelectOne(SelectableElement item)
    {
        selectedElement = item;

        foreach (var element in _elements)
        {
            // Uses Equals, so any element equal to the reporter also keeps its state.
            if (!element.Equals(item))
            {
                element.IsSelected = false;
            }
        }
    }

    public void Add(SelectableElement element)
    {
        // Duplicates are ignored so an element is never registered twice.
        if (_elements.Contains(element)) return;

        _elements.Add(element);
        element.OnSelectThis(_onSelectOne);
    }

    public void Remove(SelectableElement element)
    {
        // Dropping the element means later selections of other elements no longer deselect it.
        if (_elements.Contains(element))
            _elements.Remove(element);
    }

    public void DeselectAll()
    {
        foreach (var element in _elements)
        {
            element.IsSelected = false;
        }
        selectedElement = null;
    }
}
