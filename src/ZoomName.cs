/*
 * Swaps a compact info object for an enlarged one while the pointer is over this UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ZoomName : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler
{
    [SerializeField]
    private GameObject infor;
    [SerializeField]
    private GameObject zoomInfor;
    [SerializeField]
    private Canvas canvas;

    public void OnPointerEnter(PointerEventData eventData)
    {
        this.infor.SetActive(false);
        this.zoomInfor.SetActive(true);
        // Raising the sorting order draws the enlarged view above its neighbours; exit lowers it
        // again, clamped at zero, so the order goes 0 to 1 on enter and back to 0 on exit.
        this.canvas.sortingOrder += 1;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        this.infor.SetActive(true);
        this.zoomInfor.SetActive(false);
        this.canvas.sortingOrder = Mathf.Max(this.canvas.sortingOrder - 1, 0);
  
    }
}
