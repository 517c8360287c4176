/*
 * Modal shop dialog. Init shows it with a message, a gold amount and either Buy with Close or
 * Close alone. Buy forwards to UIShop.BuyItem and Close hides the dialog. Pressing Return triggers
 * Buy when its button is visible and Close otherwise.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopPopup : MonoBehaviour
{
    [SerializeField] private Button btnClose;
    [SerializeField] private Button btnBuy;
    [SerializeField] private TextMeshProUGUI txtGold;
    [SerializeField] private TextMeshProUGUI txtContent;   
    public delegate void Handle();
    private Handle _handle;

    private void Start()
    {
        this.btnClose.onClick.AddListener(OnClickClose);
        this.btnBuy.onClick.AddListener(OnClickBuy);
    }

    public void Init(string text, int gold, bool isBuy)
    {
        this.gameObject.SetActive(true);
        SetContent(text);
        SetGold(gold);
        ShowButton(isBuy);
        
    }

    public void ShowButton(bool isBuy)
    {
        if (isBuy)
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

    public void SetGold(int gold)
    {
        // Zero is shown exactly as formatted; for other amounts commas become dots, so if the
        // formatter returns 1,500 the label shows 1.500.
        if (gold == 0)
        {
            this.txtGold.text = Utils.ConvertMoneyToString(gold);
            return;
        }
        this.txtGold.text = Utils.ConvertMoneyToString(gold).Replace(",",".");
    }

    public void SetContent(string content)
    {
        this.txtContent.text = content;
    }

    private void OnClickClose()
    {
        this.gameObject.SetActive(false);
        return;
    }

    private void OnClickBuy()
    {
        Shop.UIShop.Instance.BuyItem();
        return;
    }

    public void SetHandle(Handle handle)
    {
        this._handle = handle;
    }

    /// <summary>
    /// Update runs only while the popup is active, so Return does nothing once the dialog is
    /// closed.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            if (btnBuy.gameObject.activeInHierarchy)
            {
                btnBuy.onClick.Invoke();
                return;
            }
            this.btnClose.onClick.Invoke();
        }
    }
}
