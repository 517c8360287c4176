/*
 * Reports a camera drag: IsPressed is set on every drag event and cleared when the drag ends or is
 * cancelled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DynamicCamera : MonoBehaviour, IDragHandler, IEndDragHandler, ICancelHandler
{
    public bool IsPressed;
    public void OnDrag(PointerEventData eventData)
    {
        IsPressed = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        IsPressed = false;
    }

    public void OnCancel(BaseEventData eventData)
    {
        IsPressed = false;
    }
}
