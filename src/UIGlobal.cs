/*
 * HUD controller registered as UIGlobal.Instance. Start wires buttons to handlers that show the
 * loading overlay, remove the RoomUI scene and load a feature scene (Quest, Profile, Friend, Chat,
 * Setting, Inventory or Shop) additively. Shop, Inventory and Profile also hide both HUD groups
 * through HideUIWhenOpenShop, which ShowUIAll reverses. It also refreshes user info, avatar and
 * currency on request, and it opens Setting on Escape unless Config.Instance.IsUseKeyCode is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DraneTia;
using Brirovel.Common.Enum;

public class UIGlobal : MonoBehaviour
{
    #region Fields
    public static UIGlobal Instance;

    [SerializeField] private MenuMode menuMode;
    [SerializeField] private GameObject moveable;
    [SerializeField] private UIUserInfo userInfo;
    [SerializeField] private Button btnMenu;
    [SerializeField] private Button btnMiniMap;
    [SerializeField] private Button btnProfile;
    [SerializeField] private ButtonKeyCode btnShop;
    [SerializeField] private ButtonKeyCode btnQuest;
    [SerializeField] private ButtonKeyCode btnInventory;
    [SerializeField] private ButtonKeyCode btnSetting;
    [SerializeField] private ButtonKeyCode btnChat;
    [SerializeField] private ButtonKeyCode btnFriend;
    [SerializeField] private ButtonKeyCode btnEmail;
    [SerializeField] private UIUserCurrency currency;
    [SerializeField] private Transform nonCurrency;
    [SerializeField] private MiniMap miniMap;
    [SerializeField] private MobileInput mobileInput;
    #endregion

    #region Properties
    public MobileInput MobileInput => mobileInput;
    #endregion

    #region Unity methods
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        // The mobile input object starts hidden; the MobileInput property exposes it to other
        // code.
        mobileInput.gameObject.SetActive(false);
        btnProfile.onClick.AddListener(OnclickMyProfile);
        // OnClick += reads the current handler, combines it with the new one and assigns the
        // result through ButtonKeyCode's setter, which replaces the Button listener with the
        // combined delegate.
        btnShop.OnClick += OnClickShop;
        btnQuest.OnClick += OnClickQuest;
        btnInventory.OnClick += OnClickInventory;
        btnSetting.OnClick += OnClickSetting;
        btnChat.OnClick += OnClickChat;
        btnFriend.OnClick += OnClickFriend;
        btnMiniMap.onClick.AddListener(OnClickMiniMap);
        btnMenu.onClick.AddListener(OnClickMenu);
        btnEmail.OnClick += OnClickEmail;

        // UIUserInfo.UpdateInfo copies totalStar into Config.Instance.Gold, so it must run before
        // UpdateCurrency for the gold text to be current.
        userInfo.UpdateInfo();
        UpdateCurrency();
        OnClickMenu();
    }

    public void UpdateInfo()
    {
        userInfo.UpdateInfo();
        // MyPlayer may not exist yet, so the level label on it is updated only when it does.
        if (Config.Instance.MyPlayer != null) {
            Config.Instance.MyPlayer.SetLevel (Config.Instance.UserInfo.level.ToString());
        }
    }

    public void UpdateAvatar(Dictionary<BodyPositionEnum, string> equipment)
    {
        userInfo.UpdateAvatar(equipment);
    }

    public void HideUIWhenOpenShop()
    {
        // Hides the non-currency group and then the currency group, so both end up off.
        ShowOnlyCurrency();
        currency.gameObject.SetActive(false);
    }

    public void ShowUIAll () {
        ShowAll();
        currency.gameObject.SetActive(true);
    }
    #endregion

    #region Handle events

    [ContextMenu ("Show Quest")]
    private void OnClickQuest()
    {
        Singleton<LoadingManager>.Instance.Show(true, null, null, 5f);
        HideRoomUI();
        SceneBase.Instance.LoadScene("Quest", LoadSceneMode.Additive, true);
    }

    private void OnClickEmail()
    {
    }

    private void OnClickProfile () {
        // Passes 10f where the other handlers pass 5f, along with a callback that shows a Notice;
        // both the own-profile and other-profile paths load the profile through here.
        Singleton<LoadingManager>.Instance.Show(true, delegate {
            Singleton<Notice>.Instance.Show ("Thông báo", "Máy chủ không phản hồi, bạn thử lại nhé!", "", "Đóng", null, null, true);
        }, null, 10f);
        
        HideRoomUI();
        SceneBase.Instance.LoadScene("Profile", LoadSceneMode.Additive, true);
        HideUIWhenOpenShop();
    }

    private void OnClickMenu()
    {
    }

    private void OnClickMiniMap () {
        HideRoomUI();
        MiniMap.Instance.OnClickedMiniMap (true);
    }

    public void OnClickFriend()
    {
        Singleton<LoadingManager>.Instance.Show(false, null, null, 5f);
        HideRoomUI();
        SceneBase.Instance.LoadScene("Friend", LoadSceneMode.Additive, true);
    }

    private void OnClickChat()
    {
        Singleton<LoadingManager>.Instance.Show(false, null, null, 5f);
        HideRoomUI();
        SceneBase.Instance.LoadScene("Chat", LoadSceneMode.Additive, true);
    }

    private void OnClickSetting()
    {
        Singleton<LoadingManager>.Instance.Show(false, null, null, 5f);
        HideRoomUI();
        SceneBase.Instance.LoadScene("Setting", LoadSceneMode.Additive, true);
    }

    private void OnClickInventory()
    {
        Singleton<LoadingManager>.Instance.Show(false, null, null, 5f);
        HideRoomUI();
        // The inventory request is sent before the Inventory scene starts loading.
        API.GetInventory();
        SceneBase.Instance.LoadScene("Inventory", LoadSceneMode.Additive, true);
        HideUIWhenOpenShop();
    }
    private void OnClickShop()
    {
        Singleton<LoadingManager>.Instance.Show(false, null, null, 5f);
        HideRoomUI();
        SceneBase.Instance.LoadScene("Shop", LoadSceneMode.Additive, true);
        HideUIWhenOpenShop();
    }
    #endregion

    #region Methods
    public void UpdateCurrency()
    {
        currency.UpdateCurrency();
    }

    public void ShowOnlyCurrency()
    {
        nonCurrency.gameObject.SetActive(false);
    }
    #endregion

    public void ShowProfileOther () {
        // MyInfo is left as it is here, unlike OnclickMyProfile, which clears it and requests
        // fresh user info.
        Singleton<ProfileManager>.Instance.IsMyProfile = false;
        OnClickProfile();
    }

    public void OnclickMyProfile () {
        Singleton<ProfileManager>.Instance.IsMyProfile = true;
        Singleton<ProfileManager>.Instance.MyInfo = null;
        API.GetAndUpdateUserInfo();
        HideRoomUI();
        OnClickProfile();
    }

    public void ShowAll () {
        nonCurrency.gameObject.SetActive(true);
    }

    private void Update () {
        // Once Escape has opened Setting, the flag is true, so further Escape presses are ignored
        // until Config.Instance.IsUseKeyCode is false again.
        if (Config.Instance.IsUseKeyCode) {
            return;
        }

        if (Input.GetKeyDown (KeyCode.Escape)) {
            Config.Instance.IsUseKeyCode = true;
            OnClickSetting ();
        }
    }

    private void HideRoomUI () {
        SceneBase.Instance.RemoveScene("RoomUI");
    }

    /// <summary>
    /// Builds a copy of this frame's Input.inputString, lowercases it and returns true only for
    /// exactly "o", "ôo" or a backspace followed by "oo"; any other text, including an empty frame,
    /// returns false.
    /// </summary>
    private bool CheckInputOWithUnikey()
    {
        string result = "";
        string str = Input.inputString;
        for (int i = 0; i < str.Length; i++) {
            char item = str[i];
            result += item.ToString ();
        }
        
        result = result.ToLower();
        if (result.Equals("o") || result.Equals("ôo") || result.Equals("\boo")) 
        {
            return true;
        }
        return false;
    }
}
