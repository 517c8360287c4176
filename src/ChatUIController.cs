/*
 * On Start, registers SetupButton as the click listener of the inherited interactBtn; a click runs
 * IsUICompActive, which returns false.
 */
using UnityEngine.Events;
using UnityEngine.UI;

public class ChatUIController : InteractableButton
{
    void Start()
    {
        SetButtonAction(SetupButton);
    }

    public override void SetupButton()
    {
        IsUICompActive();
    }
    public override void SetButtonAction(UnityAction action)
    {
        interactBtn.onClick.AddListener(action);
    }

    private bool IsUICompActive()
    {
        return false;
    }
}
