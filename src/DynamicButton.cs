/*
 * Tracks whether a UI button is held down, and lets code swap its single click handler at runtime.
 * OnPressed becomes true on pointer down and false on pointer up or when the pointer leaves, so it
 * reads true only while the press stays on the object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class DynamicButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    [SerializeField] private RectTransform background = null;
    [SerializeField] private Button button = null;
    private bool onPressed = false;
    public bool OnPressed { get => onPressed; set => onPressed = value; }


    /// <summary>
    /// Missing references are filled from this object or its children; GetComponentInChildren
    /// checks the object itself first, so background may resolve to this object's own
    /// RectTransform.
    /// </summary>
    private void Awake() {
        if(background == null){
            background = GetComponentInChildren<RectTransform>();
        }

        if(button == null){
            button = GetComponentInChildren<Button>();
        }
    }

    /// <summary>
    /// Clearing first keeps exactly one runtime listener; listeners added in the Inspector are not
    /// removed by RemoveAllListeners.
    /// </summary>
    public void AddButtonFunction(UnityAction function){
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(function);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        onPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onPressed = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        onPressed = false;
    }
}
