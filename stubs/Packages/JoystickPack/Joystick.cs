// Stand-in for Joystick Pack's Joystick (asset not available here); the axes hold the last drag until release.
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [SerializeField] private float deadZone = 0f;
    [SerializeField] protected RectTransform background = null;

    private Vector2 _input = Vector2.zero;

    public float Horizontal => _input.x;

    public float Vertical => _input.y;

    protected virtual void Start()
    {
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    // The input is the pointer's offset from the background's centre in background radii.
    public void OnDrag(PointerEventData eventData)
    {
        // Raw screen positions are used and no handle moves, unlike Joystick Pack, which converts
        // through the canvas camera and scale factor and moves a handle graphic.
        Transform area = background != null ? background : transform;
        Rect rect = background != null ? background.rect : default;
        Vector2 radius = new Vector2(rect.width > 0f ? rect.width / 2f : 1f, rect.height > 0f ? rect.height / 2f : 1f);
        Vector2 center = area.position;
        _input = new Vector2((eventData.position.x - center.x) / radius.x, (eventData.position.y - center.y) / radius.y);
        float magnitude = _input.magnitude;
        HandleInput(magnitude, magnitude > 0f ? _input / magnitude : Vector2.zero, radius, null);
    }

    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude <= deadZone)
        {
            _input = Vector2.zero;
        }
        else if (magnitude > 1f)
        {
            _input = normalised;
        }
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        _input = Vector2.zero;
    }

    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
    {
        Vector2 origin = transform.position;
        return screenPosition - origin;
    }
}
