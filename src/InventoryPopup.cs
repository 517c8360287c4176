/*
 * Shows a message popup with a gold amount and either close only or buy and close. Init activates
 * the object, sets the text and gold and chooses the buttons, and Close hides it again. While the
 * popup is active, Enter triggers buy when that button is visible and close otherwise. SetHandle
 * only stores a callback in _handle.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InventoryPopup : MonoBehaviour
{
    [SerializeField] private Button btnClose;
    [SerializeField] private Button btnBuy;

    [SerializeField] private TextMeshProUGUI txtGold;
    [SerializeField] private TextMeshProUGUI txtContent;

    public delegate void Handle();
    private Handle _handle;

    private void Start()
    {
        btnClose.onClick.AddListener(OnClickClose);
        btnBuy.onClick.AddListener(OnClickBuy);
    }

    public void Init(string text, int gold, bool isBuy)
    {
        gameObject.SetActive(true);
        SetContent(text);
        SetGold(gold);
        ShowButton(isBuy);
    }

    /// <summary>
    /// Close is always visible; buy is shown only when isBuy is true.
    /// </summary>
    public void ShowButton(bool isBuy)
    {
        if(isBuy)
        {
            btnBuy.gameObject.SetActive(true);
            btnClose.gameObject.SetActive(true);
        }
        else
        {
            btnBuy.gameObject.SetActive(false);
            btnClose.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Zero is handled on its own because "#,#" writes nothing for 0. Otherwise 25000 becomes
    /// "25,000" and then "25.000".
    /// </summary>
    public void SetGold(int gold)
    {
        if(gold == 0)
        {
            txtGold.text = gold.ToString();
            return;
        }
        txtGold.text = String.Format("{0:#,#}", gold).Replace(",", ".");
    }

    public void SetContent(string content)
    {
        txtContent.text = content;
    }

    private void OnClickClose()
    {
        gameObject.SetActive(false);
    }
    private void OnClickBuy()
    {
      
    }
    public void SetHandle(Handle handle)
    {
        _handle = handle;
    }

    /// <summary>
    /// Invoking onClick runs the same listeners as a mouse click. The return stops one Enter press
    /// from also firing close.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            if(btnBuy.gameObject.activeInHierarchy)
            {
                btnBuy.onClick.Invoke();
                return;
            }
            btnClose.onClick.Invoke();
        }
    }
}
