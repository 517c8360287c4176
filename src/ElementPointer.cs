/*
 * Tracks whether the pointer is over this object, set on enter and cleared on exit, so callers can
 * poll it through IsOver.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ElementPointer : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    bool _isOver;
    public bool IsOver { get { return _isOver; } }

    public void OnPointerEnter(PointerEventData eventData)
    {
        _isOver = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _isOver = false;
    }
}
