/*
 * Each time the object is enabled, it makes its Button's enabled state follow whether enableCause
 * is active. A click hides enableCause, disables the listed buttons and raises extendEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonComponent : MonoBehaviour
{
    private Button _btn;
    [SerializeField] private GameObject enableCause;
    [SerializeField] private List<Button> buttonsWillDisable;
    [SerializeField] private UnityEvent extendEvent;

    private void OnEnable()
    {
        _btn = GetComponent<Button>();
        if (enableCause)
        {
            // This state is sampled only on enable. A later change to enableCause does not update
            // the button.
            _btn.enabled = enableCause.activeInHierarchy;
        }
        // Removing before adding keeps exactly one listener across repeated enables.
        _btn.onClick.RemoveListener(OnClick);
        _btn.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        if (enableCause)
        {
            enableCause.SetActive(false);
        }

        foreach (var btn in buttonsWillDisable)
        {
            btn.enabled = false;
        }

        extendEvent?.Invoke();
    }
}
