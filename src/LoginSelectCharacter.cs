/*
 * Runs character creation. Init fills the slots from ShopManager's default items, the player picks
 * parts and types a name, and the go-to-map button unlocks only when SkinManager holds at least
 * four parts and the name is non-empty. Submitting sends UpdateFirstSkin, and
 * IE_LoadDataAfterLogin waits on Login's IsReceiveDataName. It then either shows the name-taken
 * text or opens map selection, flags the chosen items as received and copies the name into Config.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LoginSelectCharacter : MonoBehaviour
{
    [SerializeField] Button btnGotoSelectMap;
    [SerializeField] Button btnQuit;
    [SerializeField] Button btnReset;
    [SerializeField] Transform content;
    [SerializeField] List<PartChange> shopPartChanges;
    [SerializeField] List<LoginSelectItem> selectItems;

    [SerializeField] TMP_InputField ipfName;
    [SerializeField] TMP_Text txtDesInputName;

    /// <summary>
    /// Login.ReceiveKeyCode turns this off to stop Enter from submitting; it turns back on whenever
    /// the panel is enabled.
    /// </summary>
    public bool ReceiveKeyCode { get; set; } = true;
    private List<ItemInfo> defaultItems = new List<ItemInfo>();

    private void Awake()
    {
        btnGotoSelectMap.onClick.AddListener(OnClickGotoSelectMap);
        btnQuit.onClick.AddListener(OnClickQuit);
        btnReset.onClick.AddListener(OnClickReset);
        ipfName.onValueChanged.AddListener(OnCreateName);
    }

    private void OnEnable()
    {
        ReceiveKeyCode = true;
        btnGotoSelectMap.interactable = true;
    }

    private void Update()
    {
        if (!ReceiveKeyCode)
            return;
        // Enter submits only while the button is interactable and four parts are chosen; the name
        // length is checked inside OnClickGotoSelectMap.
        if ((Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) && btnGotoSelectMap.interactable)
        {
            if (Singleton<SkinManager>.Instance.SkinUsers.Count >= 4)
            {
                OnClickGotoSelectMap();
            }
        }
    }

    public void Init()
    {
        ResetData();
        defaultItems.Clear();
        defaultItems = Singleton<ShopManager>.Instance.GetDefaultItemDatas();
        SetActiveBtnSelectMap(false);
        for (var i = 0; i < defaultItems.Count; ++i)
        {
            var defaultItem = defaultItems[i];
            // The PartChange slot is itemType minus 2, so item type 2 maps to the first entry.
            // defaultItems must not outnumber selectItems, or the indexing throws.
            var index = (int)defaultItem.itemType - 2;
            selectItems[i].Init(shopPartChanges[index], defaultItem.index, defaultItem, selectItems);
        }
    }

    private void ResetData()
    {
        ipfName.text = string.Empty;
        Singleton<SkinManager>.Instance.SkinUsers.Clear();
        SetActiveBtnSelectMap(false);

        foreach (var item in selectItems)
        {
            item.HideSelected();
            item.Selected = false;
        }

        foreach (var partChange in shopPartChanges)
        {
            partChange.ResetPart();
            partChange.ResetIndex();
        }
    }

    public void SetActiveBtnSelectMap(bool isActive)
    {
        btnGotoSelectMap.interactable = isActive;
    }

    void LoadGame()
    {
        btnGotoSelectMap.interactable = true;
    }

    void OnClickGotoSelectMap()
    {
        // A 2-character name such as "Ab" shows DISPLAYNAME_MIN and locks the button; 3 characters
        // pass.
        if (Login.Instance.DisplayNameInput.Length < 3)
        {
            txtDesInputName.text = Login.DISPLAYNAME_MIN;
            txtDesInputName.color = Color.red;
            SetActiveBtnSelectMap(false);
            return;
        }

        API.UpdateFirstSkin((b) =>
        {
            Login.Instance.IsSetDisplayName = b;
            Login.Instance.IsReceiveDataName = true;
        });

        // Locked before waiting, so the request cannot be sent twice while the reply is pending.
        SetActiveBtnSelectMap(false);
        StartCoroutine(IE_LoadDataAfterLogin());
    }

    IEnumerator IE_LoadDataAfterLogin()
    {
        while (!Login.Instance.IsReceiveDataName)
        {
            yield return null;
        }

        // Cleared so the next submit waits for its own reply instead of reading this one.
        Login.Instance.IsReceiveDataName = false;

        // A rejected name stops here. The button stays locked until the name changes and
        // CheckActiveBtnSelectMap runs again.
        if (!Login.Instance.IsSetDisplayName)
        {
            txtDesInputName.text = Login.DISPLAYNAME_EXIST;
            txtDesInputName.color = Color.red;
            yield break;
        }

        Login.Instance.ShowMapSelection();
        LoadGame();
        // Deactivating stops this coroutine only at its next yield, so the lines below still run
        // in this frame.
        gameObject.SetActive(false);
        UpdateClothesItemReceived();
        Singleton<Config>.Instance.UserInfo.displayName = Login.Instance.DisplayNameInput;
        Singleton<Config>.Instance.UserData.data.displayName = Login.Instance.DisplayNameInput;
    }

    /// <summary>
    /// Each SkinUsers value is an item id. All five shop lists are scanned, and every entry with
    /// that id is flagged as received.
    /// </summary>
    private void UpdateClothesItemReceived()
    {
        foreach (var datas in Singleton<SkinManager>.Instance.SkinUsers)
        {
            UpdateValueReceived(Singleton<ShopManager>.Instance.ShopClothesDatas, datas.Value);
            UpdateValueReceived(Singleton<ShopManager>.Instance.ShopHeadDatas, datas.Value);
            UpdateValueReceived(Singleton<ShopManager>.Instance.ShopUpperBodyDatas, datas.Value);
            UpdateValueReceived(Singleton<ShopManager>.Instance.ShopLowerBodyDatas, datas.Value);
            UpdateValueReceived(Singleton<ShopManager>.Instance.ShopFootDatas, datas.Value);
        }
    }

    private void UpdateValueReceived(List<ItemInfo> shopDatas, string id)
    {
        foreach (var item in shopDatas)
        {
            if (item.itemId.Equals(id))
                item.received = true;
        }
    }

    /// <summary>
    /// Clears the name, the chosen parts and the highlights so the player can start over; the slots
    /// keep the items Init gave them.
    /// </summary>
    void OnClickReset()
    {
        ipfName.text = string.Empty;
        Singleton<SkinManager>.Instance.SkinUsers.Clear();
        SetActiveBtnSelectMap(false);

        foreach (var item in selectItems)
        {
            item.HideSelected();
            item.Selected = false;
        }

        foreach (var partChange in shopPartChanges)
        {
            partChange.ResetPart();
            partChange.ResetIndex();
        }
    }

    void OnClickQuit()
    {
        OnClickReset();
        gameObject.SetActive(false);
        Login.Instance.HideLoadingAPI();
        Login.Instance.ShowLoginForm();
    }

    void OnCreateName(string text)
    {
        // Standardize strips tags and TrimStart drops leading spaces, so " <b>Ann" becomes "Ann".
        // DisplayNameInput also drops trailing spaces.
        ipfName.text = Standardize(text).TrimStart();
        txtDesInputName.text = "Tên nhân vật không nên vượt quá 12 ký tự";
        txtDesInputName.color = Color.white;
        Login.Instance.DisplayNameInput = ipfName.text.Trim();
        CheckActiveBtnSelectMap();
    }

    public void CheckActiveBtnSelectMap()
    {
        // Both conditions are re-evaluated on every name change and whenever Login forwards a
        // check.
        if (Singleton<SkinManager>.Instance.SkinUsers.Count >= 4 && Login.Instance.DisplayNameInput != "")
        {
            Login.Instance.SetActiveButtonSelectMap(true);
        }
        else
        {
            Login.Instance.SetActiveButtonSelectMap(false);
        }
    }

    public string Standardize(string text)
    {
        // The non-greedy pattern removes each "<...>" pair separately, so "a<x>b<y>c" becomes
        // "abc" rather than losing everything between the first "<" and the last ">".
        return System.Text.RegularExpressions.Regex.Replace(text, "<.*?>", string.Empty);
    }
}
