/*
 * On Start, registers SetupButton as the inherited interactBtn's click listener; a click opens the
 * zoomed view of MiniMap.Instance.
 */
using UnityEngine.Events;
using UnityEngine.UI;

public class MinimapUIController : InteractableButton
{
    void Start()
    {
        SetButtonAction(SetupButton);
    }

    public override void SetupButton()
    {
        MiniMap.Instance.OnClickedMiniMap(true);
    }
    public override void SetButtonAction(UnityAction action)
    {
        interactBtn.onClick.AddListener(action);
    }
}
