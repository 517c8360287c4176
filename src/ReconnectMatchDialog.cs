/*
 * Reconnect prompt whose accept and decline buttons run caller-supplied actions set through
 * RegisterButtonEvent; SetText sets the message.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ReconnectMatchDialog : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI txtReconnect;
    [SerializeField] Button btnAccept;
    [SerializeField] Button btnDecline;

    public void RegisterButtonEvent(Action onAccept, Action onDecline)
    {
        // Listeners are appended, not replaced, so each call adds another pair of handlers.
        btnAccept.onClick.AddListener(() =>
        {
            Debug.LogError("click accept");
            // Disabling the Button component stops further clicks, so accept fires once; decline
            // stays clickable.
            btnAccept.enabled = false;
            onAccept?.Invoke();
        });

        btnDecline.onClick.AddListener(() =>
        {
            onDecline?.Invoke();
        });
    }

    /// <summary>
    /// ContextMenu makes this runnable from the component's Inspector menu; accept only logs, and
    /// decline hides the dialog.
    /// </summary>
    [ContextMenu("Test")]
    public void Test()
    {
        btnAccept.onClick.AddListener(() =>
        {
            Debug.LogError("click accept");
        });

        btnDecline.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
    }


    public void SetText(string content)
    {
        txtReconnect.text = content;
    }
}
