/*
 * Wraps a Button as a selectable option whose background sprite follows IsSelected. In
 * always-select mode, a click marks it selected and reports it through the OnSelectThis callback
 * before the click callback runs. In plain mode, a click only runs the click callback and leaves
 * the selection to the caller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SelectableElement : MonoBehaviour
{
    [SerializeField] private Button button;
    [SerializeField] private Image imgBackground;
    [SerializeField] private Sprite sprSelected;
    [SerializeField] private Sprite sprDeselected;

    private bool _isSelected;
    private bool _isAllwaySelect;
    private Action _onClick;
    private Action<SelectableElement> _onSelectThis;

    public bool IsSelected
    {
        get => _isSelected;
        // Swaps the background sprite on every set, even when the value is unchanged.
        set
        {
            _isSelected = value;
            imgBackground.sprite = value ? sprSelected : sprDeselected;
        }
    }

    public bool Interactable
    {
        get => button.interactable;
        set => button.interactable = value;
    }

    private void Awake()
    {
        button.onClick.AddListener(Click);
    }

    public void Click()
    {
        if (_isAllwaySelect)
        {
            IsSelected = true;
            _onSelectThis?.Invoke(this);
        }
        _onClick?.Invoke();
    }

    /// <summary>
    /// In plain mode, later clicks never change the selection by themselves.
    /// </summary>
    public void OnClick(Action onClick)
    {
        _isAllwaySelect = false;
        _onClick = onClick;
    }

    /// <summary>
    /// Replaces any earlier click callback and mode, so only the last call to OnClick or
    /// OnClickAllwaySelect counts.
    /// </summary>
    public void OnClickAllwaySelect(Action onClick)
    {
        _isAllwaySelect = true;
        _onClick = onClick;
    }

    public void OnSelectThis(Action<SelectableElement> onSelectThis)
    {
        _onSelectThis = onSelectThis;
    }

    public void SelectAndInteractable()
    {
        IsSelected = true;
        Interactable = true;
    }

    public void DeselectAndNonInteractable()
    {
        IsSelected = false;
        Interactable = false;
    }
}
