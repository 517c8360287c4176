/*
 * Base for button behaviours: it falls back to the Button on the same GameObject when none is
 * assigned. Setup and action wiring are left to subclasses.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public abstract class InteractableButton : MonoBehaviour
{
    [SerializeField] protected Button interactBtn;

    private void Awake()
    {
        if (interactBtn == null)
        {
            interactBtn = GetComponent<Button>();
        }
    }

    public abstract void SetupButton();
    public abstract void SetButtonAction(UnityAction action);
}
