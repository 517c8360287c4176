/*
 * Drives the login screen, from entering credentials through to the main game. The login buttons
 * call the login API and start IE_LoadDataAPI, either directly or through LoginGame once the API
 * succeeds, along with a ten-second IE_TimeOutLogin. When ShopManager reports shop data, the
 * player goes to map selection or to character creation, depending on how many equipment entries
 * the user has. ShowLoadingSocket connects the user socket and runs IE_LoadDataSocket, which loads
 * the MainGame and UIGlobal scenes once IsReceivedSocket is set. ReturnLogin undoes this flow: it
 * stops the coroutines, resets the flags and timers, clears Config data and closes the sockets.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using DG.Tweening;
using DraneTia;
using DraneTia.APIDataType;
using Brirovel.ClientSocket;
using Brirovel.Common.Enum;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Application = UnityEngine.Application;

public class Login : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so LoginSelectCharacter and other callers reach whichever Login awoke most
    /// recently.
    /// </summary>
    public static Login Instance;

    [Header("Login Form")][SerializeField] private GameObject objLoginForm;
    [SerializeField] private InputField ipfUserName;
    [SerializeField] private TMP_InputField ipfPassword;
    [SerializeField] private Button btnLogin;
    [SerializeField] private Button btnQuit;
    [SerializeField] private Button btnQuickLogin;
    [SerializeField] private FormTabInputField formTabInputField;

    /// <summary>
    /// Holds the trimmed text from the character-name field. LoginSelectCharacter.OnCreateName
    /// writes it, and OnClickGotoSelectMap requires at least 3 characters before submitting.
    /// </summary>
    public string DisplayNameInput { get; set; } = "";

    [Header("Version")][SerializeField] private TextMeshProUGUI txtVersion;

    [Header("Loading API")][SerializeField] private GameObject objLoadingAPI;
    [SerializeField] private Image imgSliderLoadingAPI;
    [SerializeField] private TextMeshProUGUI txtSliderLoadingAPI;

    [Header("Login Select Character")][SerializeField] private LoginSelectCharacter loginSelectCharater;

    [Header("Map selection")][SerializeField] private MapSelection mapSelection;

    [Header("Loading Socket")][SerializeField] private GameObject objLoadingSocket;
    [SerializeField] private Image imgSliderLoadingSocket;
    [SerializeField] private TextMeshProUGUI txtSliderLoadingSocket;

    [Header("Login Old Acc")][SerializeField] private GameObject continuePanel;
    [SerializeField] private TMP_Text userNameSaved;
    [SerializeField] private Button btnLoginOldAcc;
    [SerializeField] private Button btnLoginOtherAcc;
    
    [SerializeField] private Image imgHead;
    [SerializeField] private Image imgBody;
    
    /// <summary>
    /// Both flags are written by the UpdateFirstSkin callback in LoginSelectCharacter.
    /// IsReceiveDataName is a one-shot "reply arrived" flag that IE_LoadDataAfterLogin waits on and
    /// then clears; IsSetDisplayName carries whether the name was accepted.
    /// </summary>
    public bool IsSetDisplayName { get; set; }
    public bool IsReceiveDataName { get; set; }
    /// <summary>
    /// Cleared in ShowLoadingSocket and ReturnLogin. IE_LoadDataSocket waits for it to become true,
    /// and the socket-mode timeout returns to the login form if it is still false after ten
    /// seconds.
    /// </summary>
    public bool IsReceivedSocket { get; set; } = false;

    /// <summary>
    /// PlayerPrefs keys for the remembered account. SetDataLoginLocal writes the username and
    /// password, and OnClickQuickLogin deletes both.
    /// </summary>
    private const string OLD_USERNAME = "login_userName";
    private const string OLD_PASSWORD = "login_password";
    public static string OLD_AVATAR = "login_avatar";

    /// <summary>
    /// Holds the iterator of the most recently started IE_TimeOutLogin, so StopCoroutineTimeOut and
    /// both loading coroutines can cancel it.
    /// </summary>
    public IEnumerator _coroutineTimeOut;

    public const string DISPLAYNAME_EXIST = "Tên nhân vật đã tồn tại";
    public const string DISPLAYNAME_MIN = "Tên nhân vật phải lớn hơn 3 ký tự";

    private void Awake()
    {
        Instance = this;
        // Reset here because IE_LoadDataSocket cuts its progress animation short as soon as this
        // flag is true.
        Singleton<Config>.Instance.IsAPIRequestDone = false;
        // CheckVersion runs as the callback when the version response arrives.
        API.GetVersion(CheckVersion);
        Application.targetFrameRate = Constants.TargetFPS;

        btnLogin.onClick.AddListener(OnClickLogin);
        btnQuit.onClick.AddListener(OnClickLogout);
        btnQuickLogin.onClick.AddListener(OnClickQuickLogin);

        SoundManager.Instance.Initilize();
        
        btnLoginOldAcc.onClick.AddListener(OnClickLoginOldAcc);
        btnLoginOtherAcc.onClick.AddListener(OnClickLoginOtherAcc);
    }

    private void Start()
    {
        SetUpIU();
    }

    private void SetUpIU()
    {
        // The continue panel needs both the remembered username and the avatar JSON at startup; if
        // the avatar key is missing, the panel stays hidden even when a username is saved.
        if (PlayerPrefs.HasKey(OLD_USERNAME)
            && PlayerPrefs.HasKey(OLD_AVATAR))
        {
            continuePanel.SetActive(true);
            userNameSaved.text = PlayerPrefs.GetString(OLD_USERNAME);

            // The avatar entry is a JSON map from body position to sprite index. A missing HEAD or
            // UPPER_BODY entry leaves TryGetValue's out value at 0, so sprite 0 is shown for that
            // part.
            var datas =
                JsonConvert.DeserializeObject<Dictionary<BodyPositionEnum, int>>(
                    PlayerPrefs.GetString(OLD_AVATAR));
            datas.TryGetValue(BodyPositionEnum.HEAD, out int indexHead);
            datas.TryGetValue(BodyPositionEnum.UPPER_BODY, out int indexBody);
            
            imgHead.sprite = Singleton<Config>.Instance.GetImageAvatarHead(indexHead);
            imgBody.sprite = Singleton<Config>.Instance.GetImageAvatarUppberBody(indexBody);
        }
        else
        {
            continuePanel.SetActive(false);
        }
    }

    private void CheckVersion(string res)
    {
        // Both resData.data and Application.version must be dotted strings that System.Version can
        // parse, such as "1.2.3"; otherwise the constructor throws and SetTextVersion is not
        // reached.
        GameVersion resData = JsonConvert.DeserializeObject<GameVersion>(res);
        Version latestVersion = new Version(resData.data);
        Version curVersion = new Version(Application.version);

        // Versions compare component by component, so 1.10.0 counts as newer than 1.9.0. For
        // example, a current 1.2.0 against a latest 1.3.0 gives a negative result and shows the
        // update notice.
        switch (curVersion.CompareTo(latestVersion))
        {
            // Both buttons of the notice quit the application. The first quits after opening an
            // executable path built from the working directory with its "\Game" segment removed,
            // e.g. C:\X\Game becomes C:\X\ plus the file name.
            case -1:
                Singleton<Notice>.Instance.Show("Thông báo",
                    $"Đã có bản cập nhật {latestVersion}. Vui lòng cập nhật để trải nghiệm các tính năng mới.",
                    "Cập nhật",
                    "Thoát",
                    () =>
                    {
                        Application.OpenURL(
                            $"{Directory.GetCurrentDirectory().Replace("\\Game", string.Empty)}\\Brirovel.exe");
                        Application.Quit();
                    },
                    () => { Application.Quit(); }, true);
                break;
            case 0:
                Debug.Log("two versions are equal");
                break;
            case 1:
                Debug.Log("current version is greater than latest version");
                break;
        }

        // Reached for every comparison result, so the version label is filled whenever the
        // response parses.
        SetTextVersion();
    }

    public void InitLoginSelectCharacter()
    {
        loginSelectCharater.Init();
    }

    public void CheckActiveButtonSelectMap()
    {
        loginSelectCharater.CheckActiveBtnSelectMap();
    }

    public void SetActiveButtonSelectMap(bool isActive)
    {
        loginSelectCharater.SetActiveBtnSelectMap(isActive);
    }

    /// <summary>
    /// Zeroes both progress timers so the next loading run starts its bar at 0%. Each loading
    /// coroutine is stopped only if it was started.
    /// </summary>
    public void ReturnLogin()
    {
        objLoadingSocket.SetActive(false);
        objLoadingAPI.SetActive(false);
        ShowLoginForm();
        _time = 0;
        _timeData = 0;
        // Stopped so that data arriving later cannot push a finished coroutine on to map selection
        // or scene loading while the player is back at the form.
        if (_coroutineLoadDataAPI != null) StopCoroutine(_coroutineLoadDataAPI);
        if (_coroutineLoadDataSocket != null) StopCoroutine(_coroutineLoadDataSocket);

        IsReceivedSocket = false;
        // Cleared so a later timeout or IE_LoadDataAPI wait does not treat this session's shop
        // data as already received.
        Singleton<ShopManager>.Instance.IsReceivedShopData = false;

        //Reset Data
        Singleton<Config>.Instance.ResetDataLogout();

        //Reset ping
        Singleton<PingChecker>.Instance.StopPing();

        //Stop all socket when logout
        UnityMainThread.CloseAllSockets();
    }

    public void ShowLoadingAPI()
    {
        objLoadingAPI.gameObject.SetActive(true);
        imgSliderLoadingAPI.fillAmount = 0;
        txtSliderLoadingAPI.text = "0%";
    }

    public void HideLoadingAPI()
    {
        objLoadingAPI.gameObject.SetActive(false);
    }

    public void ShowLoginForm()
    {
        // Cleared here as well, so the next login has to receive fresh shop data before loading
        // completes.
        Singleton<ShopManager>.Instance.IsReceivedShopData = false;
        
        // Unlike SetUpIU, only the username key is needed here, and the avatar images are not
        // refreshed.
        if (PlayerPrefs.HasKey(OLD_USERNAME))
        {
            continuePanel.SetActive(true);
            userNameSaved.text = PlayerPrefs.GetString(OLD_USERNAME);
        }
        else
        {
            continuePanel.SetActive(false);
        }
        ShowTxtVersion();

        objLoginForm.SetActive(true);
    }

    public void ShowLoginSelectCharater()
    {
        mapSelection.gameObject.SetActive(false);
        loginSelectCharater.gameObject.SetActive(true);

        HideLoadingAPI();
        HideTxtVersion();
    }

    public void HideLoginForm()
    {
        objLoginForm.SetActive(false);
    }

    public void ShowLoginSelectCharacter()
    {
        mapSelection.gameObject.SetActive(false);
        loginSelectCharater.gameObject.SetActive(true);
    }

    public void HideMapSelection()
    {
        mapSelection.Hide();
    }

    public void ShowTxtVersion()
    {
        txtVersion.gameObject.SetActive(true);
    }

    public void HideTxtVersion()
    {
        txtVersion.gameObject.SetActive(false);
    }

    public void ShowMapSelection()
    {
        HideLoadingAPI();
        mapSelection.Init();
    }

    /// <summary>
    /// Declared async void, so callers cannot await it. If UserInfo is still null, it pauses once
    /// for 100 ms to let it be filled and then continues.
    /// </summary>
    public async void ShowLoadingSocket()
    {
        objLoadingSocket.SetActive(true);
        IsReceivedSocket = false;

        if (Singleton<Config>.Instance.UserInfo == null)
        {
            await Task.Delay(100);
        }
        
        // On a failed connect, the error popup is queued through UnityMainThread. The loading
        // coroutine and timeout below still start, so the timeout is what returns the player to
        // the login form.
        if (Singleton<UserSocketClient>.Instance.ConnectToUserSocketServer() == true)
        {
            new UserSocketClient(Singleton<Config>.Instance.UserInfo.displayName);
            Singleton<SocketConnectManager>.Instance.Show();
        }
        else
        {
            UnityMainThread.Instance.StartExceptionAction(() =>
            {
                UnityMainThread.Instance.ShowErrorPopup("Không thể kết nối đến máy chủ 2.");
            });
        }
        
        _coroutineLoadDataSocket = StartCoroutine(IE_LoadDataSocket());
        
        // Passing false makes the timeout check IsReceivedSocket rather than the shop-data flag.
        _coroutineTimeOut = IE_TimeOutLogin(false);
        StartCoroutine(_coroutineTimeOut);
    }

    private void SetTextVersion()
    {
        txtVersion.text = string.Format(Constants.GAME_VERSION, Application.version);
    }

    public void ReceiveKeyCode(bool isReceive)
    {
        loginSelectCharater.ReceiveKeyCode = isReceive;
    }

    /// <summary>
    /// Saves the credentials used by the last login so that OnClickLoginOldAcc can repeat that
    /// login from the continue panel.
    /// </summary>
    public void SetDataLoginLocal()
    {
        PlayerPrefs.SetString(OLD_USERNAME, Singleton<Config>.Instance.UserName);
        PlayerPrefs.SetString(OLD_PASSWORD, Singleton<Config>.Instance.Password);
    }

    private void OnClickLogin()
    {
        ShowLoadingAPI();
        // The username is trimmed, but the password is sent exactly as typed.
        Singleton<Config>.Instance.UserName = ipfUserName.text.Trim();
        Singleton<Config>.Instance.Password = ipfPassword.text;
        // On success, LoginGame starts the load coroutine and internet checking restarts from
        // fresh parameters. On failure, only the loading panel is hidden.
        API.LoginAPI(
            json: JsonConvert.SerializeObject(
                new User(Singleton<Config>.Instance.UserName, Singleton<Config>.Instance.Password)),
            () =>
            {
                LoginGame();
                Singleton<ConnectionChecker>.Instance.ResetParams();
                StartCoroutine(Singleton<ConnectionChecker>.Instance.CheckInternetConnection());
            },
            () => { HideLoadingAPI(); });

        // The fields are cleared right after sending, since the credentials already live in
        // Config.
        formTabInputField.ClearInputField();
        
        // Starts immediately, independent of the API reply. If shop data has not arrived ten
        // seconds later, the player is sent back to the login form with the maintenance notice.
        _coroutineTimeOut = IE_TimeOutLogin();
        StartCoroutine(_coroutineTimeOut);
    }

    private void OnClickLoginOldAcc()
    {
        ShowLoadingAPI();
        // Reuses the username shown on the continue panel and the password stored by
        // SetDataLoginLocal.
        Singleton<Config>.Instance.UserName = userNameSaved.text;
        Singleton<Config>.Instance.Password = PlayerPrefs.GetString(OLD_PASSWORD);
        API.LoginAPI(
            json: JsonConvert.SerializeObject(
                new User(Singleton<Config>.Instance.UserName, Singleton<Config>.Instance.Password)),
            () =>
            {
                LoginGame();
                Singleton<ConnectionChecker>.Instance.ResetParams();
                StartCoroutine(Singleton<ConnectionChecker>.Instance.CheckInternetConnection());
            },
            () => { HideLoadingAPI(); });

        formTabInputField.ClearInputField();
        
        _coroutineTimeOut = IE_TimeOutLogin();
        StartCoroutine(_coroutineTimeOut);
    }

    private void OnClickLoginOtherAcc()
    {
        continuePanel.SetActive(false);
    }
    /// <summary>
    /// Called from the login success callbacks. It leaves the timeout running; IE_LoadDataAPI
    /// cancels it when it finishes.
    /// </summary>
    public void LoginGame()
    {
        HideLoginForm();

        continuePanel.SetActive(false);
        _coroutineLoadDataAPI = StartCoroutine(IE_LoadDataAPI());
        
    }

    public void OnClickLogout()
    {
        Application.Quit();
        Singleton<Config>.Instance.SaveAvatarLogout();
    }

    private void OnClickQuickLogin()
    {
        // Quick login forgets the remembered account, so the next ShowLoginForm hides the continue
        // panel.
        PlayerPrefs.DeleteKey(OLD_USERNAME);
        PlayerPrefs.DeleteKey(OLD_PASSWORD);

        // The device identifier doubles as the PlayerPrefs key for the quick-login session id. An
        // existing id is reused; otherwise a new GUID is sent and stored only when the request
        // succeeds.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(SystemInfo.deviceUniqueIdentifier)))
        {
            API.QuickLogin(JsonConvert.SerializeObject(new LoginInfo
            {
                imeiId = SystemInfo.deviceUniqueIdentifier,
                sessionId = PlayerPrefs.GetString(SystemInfo.deviceUniqueIdentifier)
            }), null);
        }
        else
        {
            string session = Guid.NewGuid().ToString();
            API.QuickLogin(JsonConvert.SerializeObject(new LoginInfo
                {
                    imeiId = SystemInfo.deviceUniqueIdentifier,
                    sessionId = session
                }),
                () => { PlayerPrefs.SetString(SystemInfo.deviceUniqueIdentifier, session); });
        }

        // Unlike the other logins, the load coroutine starts before any API reply and simply waits
        // until shop data arrives.
        objLoadingAPI.SetActive(true);

        HideLoginForm();

        formTabInputField.ClearInputField();

        Singleton<ConnectionChecker>.Instance.ResetParams();
        StartCoroutine(Singleton<ConnectionChecker>.Instance.CheckInternetConnection());
        _coroutineLoadDataAPI = StartCoroutine(IE_LoadDataAPI());
        
        _coroutineTimeOut = IE_TimeOutLogin();
        StartCoroutine(_coroutineTimeOut);
    }

    public void StopCoroutineTimeOut()
    {
        if (_coroutineTimeOut != null)
        {
            StopCoroutine(_coroutineTimeOut);
        }
    }

    /// <summary>
    /// Waits ten real-time seconds, unaffected by Time.timeScale, then returns to the login form
    /// with the notice if the awaited flag is still false. That flag is shop data when isApi is
    /// true and the socket flag otherwise; stopping this coroutine earlier cancels the check.
    /// </summary>
    public IEnumerator IE_TimeOutLogin(bool isApi = true)
    {
        yield return new WaitForSecondsRealtime(10);
        if (isApi)
        {
            if (!Singleton<ShopManager>.Instance.IsReceivedShopData)
            {
                ReturnLogin();
                Debug.Log("------ Return Login by API");
                Singleton<Notice>.Instance.Show("Thông báo", "Hệ thống bảo trì, vui lòng thử lại sau!",
                    "Đóng", "Đóng", null, null, true);
            }
        }
        else
        {
            if (!IsReceivedSocket)
            {
                ReturnLogin();
                Debug.Log("------ Return Login by SOCKET");
                Singleton<Notice>.Instance.Show("Thông báo", "Hệ thống bảo trì, vui lòng thử lại sau!",
                    "Đóng", "Đóng", null, null, true);
            }
        }
    }
    
    /// <summary>
    /// Minimum run times, in seconds, of the socket and API progress bars before the coroutines
    /// only wait on their flags.
    /// </summary>
    private float _timeLoading = 2f;
    private float _timeLoadingData = 2f;
    /// <summary>
    /// Runs in two phases. First the bar fills over _timeLoadingData seconds of frame time unless
    /// shop data arrives sooner; then it waits with no limit. At 60 fps each frame adds about
    /// 0.0167 s, so after 1 s the fill is 0.5 and the label reads 50%.
    /// </summary>
    public IEnumerator IE_LoadDataAPI()
    {
        imgSliderLoadingAPI.fillAmount = 0;
        while (_timeData <= _timeLoadingData)
        {
            if (Singleton<ShopManager>.Instance.IsReceivedShopData)
            {
                break;
            }

            if (imgSliderLoadingAPI != null)
            {
                _timeData += Time.deltaTime;
                imgSliderLoadingAPI.fillAmount = _timeData / _timeLoadingData;
                // Turns the 0–1 fill into a whole percentage; 0.456 shows 46%. Image.fillAmount
                // clamps to 1, so the frame that overshoots the time shows 100%.
                float progress = Mathf.Round((imgSliderLoadingAPI.fillAmount / 1) * 100f);
                txtSliderLoadingAPI.text = progress.ToString() + "%";
            }

            yield return null;
        }

        while (!Singleton<ShopManager>.Instance.IsReceivedShopData)
        {
            yield return null;
        }

        imgSliderLoadingAPI.fillAmount = 1f;
        txtSliderLoadingAPI.text = "100%";

        // With at least four equipment entries, the skin is rebuilt and map selection opens; with
        // fewer, the player goes to character creation.
        if (Singleton<SkinManager>.Instance.EquipmentUsers.Count >= 4)
        {
            Singleton<SkinManager>.Instance.InitSkinUser();
            ShowMapSelection();
        }
        else
        {
            ShowLoginSelectCharater();
            InitLoginSelectCharacter();
        }

        // Cancels the pending timeout now that shop data has arrived.
        StopCoroutine(_coroutineTimeOut);

        // Reset so the next login's bar starts from zero.
        _timeData = 0;
        _timeLoadingData = 2f;
    }

    /// <summary>
    /// Elapsed seconds of the socket and API bars. Both are reset by ReturnLogin and at the end of
    /// their loading coroutine.
    /// </summary>
    private float _time;
    private float _timeData;
    /// <summary>
    /// Coroutine handles kept so that ReturnLogin can stop whichever loading run is in progress.
    /// </summary>
    private Coroutine _coroutineLoadDataAPI;
    private Coroutine _coroutineLoadDataSocket;

    /// <summary>
    /// Follows the same two-phase pattern as IE_LoadDataAPI. The early break comes from
    /// Config.IsAPIRequestDone, and the open-ended wait is on IsReceivedSocket.
    /// </summary>
    private IEnumerator IE_LoadDataSocket()
    {
        imgSliderLoadingSocket.fillAmount = 0;
        while (_time <= _timeLoading)
        {
            if (Singleton<Config>.Instance.IsAPIRequestDone)
            {
                break;
            }

            if (imgSliderLoadingSocket != null)
            {
                _time += Time.deltaTime;
                imgSliderLoadingSocket.fillAmount = _time / _timeLoading;
                float progress = Mathf.Round((imgSliderLoadingSocket.fillAmount / 1) * 100f);
                txtSliderLoadingSocket.text = progress.ToString() + "%";
            }

            yield return null;
        }

        while (!IsReceivedSocket)
        {
            yield return null;
        }

        // MainGame is loaded in Single mode, replacing the open scenes, and UIGlobal is added
        // alongside it.
        Singleton<SceneBase>.Instance.LoadScene("MainGame", LoadSceneMode.Single, true);
        Singleton<SceneBase>.Instance.LoadScene("UIGlobal", LoadSceneMode.Additive, true);

        _time = 0;
        // Cancels the socket-mode timeout once the scenes have been requested.
        StopCoroutine(_coroutineTimeOut);
    }
}
