/*
 * Tracks whether the pointer is over this UI element through the event system's enter and exit
 * callbacks, exposed in isMouseHover.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SailingSearchFriendInvite : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public bool isMouseHover;
    
    public void OnPointerExit(PointerEventData pointerEventData)
    {
        isMouseHover = false;
        
    }

    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        isMouseHover = true;
    }
    
}
