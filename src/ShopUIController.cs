/*
 * When Start runs, SetupButton becomes a click listener on the inherited interactBtn.
 */
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopUIController : InteractableButton
{
    void Start()
    {
        SetButtonAction(SetupButton);
    }

    public override void SetupButton()
    {
    }
    public override void SetButtonAction(UnityAction action)
    {
        // Listeners accumulate; each call adds one more.
        interactBtn.onClick.AddListener(action);
    }
}
