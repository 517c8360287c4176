/*
 * Forwards a UI pointer-down event to the assignable onPointerDown action, firing on press rather
 * than release; nothing runs when no action is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonOnPointerDown : MonoBehaviour, IPointerDownHandler
{
    public System.Action onPointerDown;
    public void OnPointerDown(PointerEventData pointerEventData)
    {
        onPointerDown?.Invoke();
    }
}
