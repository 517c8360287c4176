/*
 * Joystick that appears where the touch lands and follows the finger once it is pulled past a
 * threshold. Starting a touch also switches the player back to normal movement. Its background is
 * hidden except while it is pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DynamicJoystick : Joystick
{
    [SerializeField] private float moveThreshold = 1;

    /// <summary>
    /// The setter stores the absolute value, so the threshold is never negative.
    /// </summary>
    public float MoveThreshold { get => moveThreshold; set => moveThreshold = Mathf.Abs(value); }

    protected override void Start()
    {
        // Re-assigning through the setter turns a negative value from the Inspector into its
        // absolute value.
        MoveThreshold = moveThreshold;
        base.Start();
        background.gameObject.SetActive(false);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        background.anchoredPosition = ScreenPointToAnchoredPosition(eventData.position);
        background.gameObject.SetActive(true);

        // Touching the joystick returns the player to Normal movement, which takes over from any
        // NavMesh walk in progress.
        Singleton<Config>.Instance.MyPlayer.ChangeState(StateMove.Normal);
        base.OnPointerDown(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        background.gameObject.SetActive(false);
        
        base.OnPointerUp(eventData);
    }

    /// <summary>
    /// Past the threshold, the background is dragged along by the overshoot. For example, with
    /// threshold 1, magnitude 1.5, normalised (1,0) and radius (100,100), it moves by (50,0).
    /// </summary>
    protected override void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude > moveThreshold)
        {
            Vector2 difference = normalised * (magnitude - moveThreshold) * radius;
            background.anchoredPosition += difference;
        }
        base.HandleInput(magnitude, normalised, radius, cam);
    }
}
