/*
 * Shows an NPC dialog filled from a RoomDetail, with yes and no buttons and two optional
 * certificate buttons whose callbacks are rebound on every Show. The detail is kept so that
 * ShowDialogListRoom and ShowDialogCreateRoom can later swap the body text to the detail's other
 * messages without another Show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RoomDialog : MonoBehaviour
{
    [SerializeField] private Button btnYes;
    [SerializeField] private Button btnNo;
    [SerializeField] private Button btnCertificatePractice;
    [SerializeField] private Button btnCertificateCompetition;
    [SerializeField] private Image imgAvatar;
    [SerializeField] private TMP_Text txtDetail;
    [SerializeField] private TMP_Text txtNPCName;

    private RoomDetail _detail;

    /// <summary>
    /// Listeners are removed before new ones are added, so repeated calls replace callbacks rather
    /// than stack them. Null callbacks are allowed and make their button do nothing, and unassigned
    /// certificate buttons are skipped.
    /// </summary>
    public void Show(RoomDetail detail, Action onClickYes, Action onClickNo, string txtBtnYes = "Có", string txtBtnNo = "Không", Action onClickCertificatePractice = null, string txtBtnCertificatePractice = "Thi thử",
        Action onClickCertificateCompetition = null, string txtBtnCertificateCompetition = "Thi chứng chỉ")
    {
        imgAvatar.sprite = detail.dialogAvatarSprite;
        imgAvatar.SetNativeSize();
        txtDetail.text = detail.dialogContent;
        txtNPCName.text = detail.dialogAvatarName;
        _detail = detail;
        gameObject.SetActive(true);
        btnYes.onClick.RemoveAllListeners();
        btnYes.onClick.AddListener(() =>
        {
            onClickYes?.Invoke();
        });
        btnNo.onClick.RemoveAllListeners();
        btnNo.onClick.AddListener(() =>
        {
            onClickNo?.Invoke();
        });
        btnCertificatePractice?.onClick.RemoveAllListeners();
        btnCertificatePractice?.onClick.AddListener(() =>
        {
            onClickCertificatePractice?.Invoke();
        });
        btnCertificateCompetition?.onClick.RemoveAllListeners();
        btnCertificateCompetition?.onClick.AddListener(() =>
        {
            onClickCertificateCompetition?.Invoke();
        });
    
        SetTextButton(btnYes, txtBtnYes);
        SetTextButton(btnNo, txtBtnNo);
        if (btnCertificatePractice != null)
        {
            SetTextButton(btnCertificatePractice, txtBtnCertificatePractice);
        }
        if (btnCertificateCompetition)
        {
            SetTextButton(btnCertificateCompetition, txtBtnCertificateCompetition);
        }
    }

    /// <summary>
    /// A button without a TMP_Text child keeps its existing label.
    /// </summary>
    private void SetTextButton(Button btn, string text)
    {
        var tmp = btn.GetComponentInChildren<TMP_Text>();
        if (!tmp)
        {
            return;
        }

        tmp.text = text;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    
    public void HideButtons()
    {
        btnYes.gameObject.SetActive(false);
        btnNo.gameObject.SetActive(false);
    }
    
    public void ShowButtons()
    {
        btnYes.gameObject.SetActive(true);
        btnNo.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Runs whatever callback the last Show bound to the yes button, as if the button were clicked.
    /// </summary>
    public void InvokeClickBtnYes()
    {
        btnYes.onClick.Invoke();
    }

    /// <summary>
    /// Keeps the current text when no detail has been shown or the list-room text is null; an empty
    /// string still replaces it.
    /// </summary>
    public void ShowDialogListRoom()
    {
        if (_detail != null)
        {
            if (_detail.dialogShowListRoom != null)
            {
                txtDetail.text = _detail.dialogShowListRoom;
            }
        }
    }
    
    public void ShowDialogCreateRoom()
    {
        if (_detail != null)
        {
            if (_detail.dialogCreateRoom != null)
            {
                txtDetail.text = _detail.dialogCreateRoom;
            }
        }
    }
    
    /// <summary>
    /// Changes only visibility; the button's listener and label come from Show.
    /// </summary>
    public void SetActiveBtnCertificateCompetition(bool isActive)
    {
        btnCertificateCompetition.gameObject.SetActive(isActive);
    }
}
