/*
 * Shows an unread-count badge capped at "9" plus a "+" marker, and hides it by scaling to zero
 * when the count is zero. Setting Number stores the value and redraws the badge through SetNotify.
 */
using UnityEngine;
using TMPro;

public class NotifyNumber : MonoBehaviour
{
    [SerializeField]
    TMP_Text txtNumberNotify;
    [SerializeField]
    TMP_Text txtMore;
    private int _number = 0;
    public int Number
    {
        get
        {
            return _number;
        }
        set
        {
            _number = value;
            SetNotify(_number);
        }
    }
    private void Hide()
    {
        transform.localScale = Vector3.zero;
    }
    public void SetNotify(int number)
    {
        // Counts up to 9, including negative ones, are shown as they are. For 12, the badge shows
        // "9" and enables the separate "+" text when one is assigned; otherwise it appends an
        // inline rich-text superscript plus.
        if (number <= 9)
        {
            txtNumberNotify.text = number.ToString();
            if (txtMore != null)
                txtMore.gameObject.SetActive(false);
        }
        else
        {
            if (txtMore != null)
            {
                txtMore.gameObject.SetActive(true);
                txtNumberNotify.text = "9";
            }
            else
                txtNumberNotify.text = " 9" + "<b><size=30><sup>+</sup></size></b>";
        }
        // Visibility uses scale rather than SetActive, so the object stays active and can still be
        // updated while hidden.
        if (number == 0)
        {
            Hide();
        }
        else
        {
            Show();
        }

    }
    private void Show()
    {
        transform.localScale = Vector3.one;
    }
}
