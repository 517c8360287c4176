/*
 * Shows a notice with one or two buttons. Init sets the texts and callbacks and decides which
 * buttons appear, and Setup styles only the content text. Either button hides the popup, drops
 * both callbacks and then runs the one it owns, so each callback fires at most once per Init.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NoticePopup : MonoBehaviour
{
    [SerializeField] private TMP_Text txtTitle;
    [SerializeField] private TMP_Text txtContent;
    [SerializeField] private Button btnConfirm;
    [SerializeField] private TMP_Text txtConfirm;
    [SerializeField] private Button btnCancel;
    [SerializeField] private TMP_Text txtCancel;

    private Action _onConfirm;
    private Action _onCancel;

    private void Awake()
    {
        btnConfirm.onClick.AddListener(OnClickConfirm);
        btnCancel.onClick.AddListener(OnClickCancel);
    }

    public void Init(string title, string content, string confirm, string cancel, Action onConfirm, Action onCancel, bool isHideConfirm)
    {
        txtTitle.text = title;
        txtContent.text = content;
        txtConfirm.text = confirm;
        txtCancel.text = cancel;
        _onConfirm = onConfirm;
        _onCancel = onCancel;

        // Confirm appears only when it is not hidden and has text. For example, an empty confirm
        // with a cancel of "OK" shows only the cancel button.
        bool showConfirm = !isHideConfirm && !string.IsNullOrEmpty(confirm);
        btnConfirm.gameObject.SetActive(showConfirm);
        txtConfirm.gameObject.SetActive(showConfirm);
        // With neither text given, the cancel button stays so the popup can always be closed.
        bool showCancel = !string.IsNullOrEmpty(cancel) || !showConfirm;
        btnCancel.gameObject.SetActive(showCancel);
        txtCancel.gameObject.SetActive(showCancel);
    }

    public void Setup(int fontSize, TextAlignmentOptions alignment)
    {
        txtContent.fontSize = fontSize;
        txtContent.alignment = alignment;
    }

    private void OnClickConfirm()
    {
        Close(_onConfirm);
    }

    private void OnClickCancel()
    {
        Close(_onCancel);
    }

    private void Close(Action callback)
    {
        // Hidden before the callback runs, since the callback may show the next notice on this popup.
        gameObject.SetActive(false);
        // Both callbacks are cleared before the invoke, so a callback that calls Init again keeps
        // its new callbacks instead of having them wiped.
        _onConfirm = null;
        _onCancel = null;
        callback?.Invoke();
    }
}
