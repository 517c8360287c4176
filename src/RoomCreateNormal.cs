/*
 * Drives the form for creating an ordinary room. Input and toggle listeners keep three validity
 * flags current, and the Create button is enabled only while all three hold. Editing handlers
 * sanitize the text in place, and toggles show or hide their optional inputs and reset the
 * matching flag. Language and viewer choices are written straight to the shared RoomOptionParam
 * instance rather than held here. On Create, the player count and game type are checked, and a
 * RoomGame request with a serialized config is sent through the API.
 */
using System;
using System.Text.RegularExpressions;
using DraneTia;
using DraneTia.APIDataType;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using _1.Game.Scripts.DTO;
using Brirovel.Room;
using TMPro;
public class RoomCreateNormal : MonoBehaviour
{
    [SerializeField] private TMP_InputField ipfName;
    [SerializeField] private TMP_InputField ipfPass;
    [SerializeField] private TMP_InputField ipfMaxPlayer;
    [SerializeField] private Toggle tgPassword;
    [SerializeField] private Toggle tgMaxPlayer;
    [SerializeField] private Toggle tgViewer;
    [SerializeField] private Toggle tgLanguage;
    [SerializeField] private TMP_Dropdown drLanguage;
    
    [SerializeField] private Button btnCreate;
    [SerializeField] private Button btnExit;

    /// <summary>
    /// The name starts invalid because it is empty. Password and max player start valid because
    /// their fields are optional until their toggles are turned on.
    /// </summary>
    private bool _isStableName = false;
    private bool _isStablePassword = true;
    private bool _isStableMaxPlayer = true;

    private bool _canCreateRoom => _isStableName && _isStablePassword && _isStableMaxPlayer;
    /// <summary>
    /// Room size sent on create; it stays 6 unless the max-player toggle is on and a number is
    /// typed.
    /// </summary>
    private int _maxPlayer = 6;

    private void Start()
    {
        btnCreate.interactable = _canCreateRoom;
        btnCreate.onClick.AddListener(OnClickCreate);
        btnExit.onClick.AddListener(OnClickExit);
        tgPassword.onValueChanged.AddListener(OnTogglePassChanged);
        tgMaxPlayer.onValueChanged.AddListener(OnToggleMaxPlayerChanged);
        tgViewer.onValueChanged.AddListener(OnToggleViewerChanged);
        tgLanguage.onValueChanged.AddListener(OnToggleLanguageChanged);
        drLanguage.onValueChanged.AddListener(OnLanguageChanged);
        ipfName.onValueChanged.AddListener(OnEditRoomName);
        ipfPass.onValueChanged.AddListener(OnEditPassword);
        ipfMaxPlayer.onValueChanged.AddListener(OnEditMaxPlayer);
    }

    /// <summary>
    /// Blank or non-numeric text marks the size invalid, and a failed TryParse also sets _maxPlayer
    /// to 0, e.g. "12a". Any parsed number enables the button here, e.g. 9; the 2–6 range is
    /// enforced only in OnClickCreate.
    /// </summary>
    void OnEditMaxPlayer(string s)
    {
        ipfMaxPlayer.text = s.Trim();
        _isStableMaxPlayer = ipfMaxPlayer.text.Length > 0;
        if (_isStableMaxPlayer)
        {
            _isStableMaxPlayer = int.TryParse(ipfMaxPlayer.text, out _maxPlayer);
        }
        UpdateCreateButtonStatus();
    }

    /// <summary>
    /// Strips every character outside ASCII letters and digits, then requires at least two
    /// characters, e.g. "a b!" becomes "ab" and passes, while "a!" becomes "a" and fails.
    /// </summary>
    void OnEditPassword(string s)
    {
        ipfPass.text = StandardizePassword(s).Trim();
        _isStablePassword = ipfPass.text.Length > 1;
        UpdateCreateButtonStatus();
    }

    /// <summary>
    /// Removes anything shaped like a tag (shortest match from &lt; to &gt;) plus leading spaces,
    /// keeping trailing spaces while typing. The name needs more than two non-blank characters,
    /// e.g. "&lt;b&gt;ab&lt;/b&gt;" becomes "ab" and fails.
    /// </summary>
    void OnEditRoomName(string s)
    {
        ipfName.text = Standardize(s).TrimStart();
        _isStableName = ipfName.text.Trim().Length > 2 ;
        UpdateCreateButtonStatus();
    }

    /// <summary>
    /// The dropdown's current index is stored when the toggle changes, so a language is set even if
    /// the dropdown is never touched. The index is cast directly to LanguageType, so the option
    /// order must match the enum order.
    /// </summary>
    void OnToggleLanguageChanged(bool isOn)
    {
        drLanguage.interactable = isOn;
        RoomOptionParam.Instance.languageType = (LanguageType)drLanguage.value;
        RoomOptionParam.Instance.IsLanguageSelection = isOn;
    }

    void OnLanguageChanged(int idSelected)
    {
        RoomOptionParam.Instance.languageType = (LanguageType)idSelected;
    }

    void OnToggleViewerChanged(bool isOn)
    {
        RoomOptionParam.Instance.isMasterClientViewer = isOn;
    }

    /// <summary>
    /// Turning the toggle on shows an empty field and marks the size invalid until a number is
    /// typed. Turning it off clears the text and restores size 6; the flag is set after the clear,
    /// so a change callback fired by clearing cannot leave it invalid.
    /// </summary>
    void OnToggleMaxPlayerChanged(bool isOn)
    {
        ipfMaxPlayer.gameObject.SetActive(isOn);
        if (!isOn)
        {
            ipfMaxPlayer.text = string.Empty;
            _maxPlayer = 6;
        }
        _isStableMaxPlayer = !isOn;
        UpdateCreateButtonStatus();
    }

    /// <summary>
    /// Turning the toggle on requires a password before Create is enabled. Turning it off empties
    /// the field, so an empty password is sent.
    /// </summary>
    void OnTogglePassChanged(bool isOn)
    {
        ipfPass.gameObject.SetActive(isOn);
        if (!isOn)
        {
            ipfPass.text = string.Empty;
        }
        _isStablePassword = !isOn;
        UpdateCreateButtonStatus();
    }

    /// <summary>
    /// Returns to the room list and resets the viewer option that the viewer toggle may have set.
    /// </summary>
    void OnClickExit()
    {
        gameObject.SetActive(false);
        RoomUI.Instance.ShowRoomList();
        RoomOptionParam.Instance.ResetMasterClientViewer();
    }

    /// <summary>
    /// A size outside 2–6 shows a notice and returns before the button is disabled, so the user can
    /// correct the size and retry.
    /// </summary>
    void OnClickCreate()
    {
        if (_maxPlayer < 2 || _maxPlayer > 6)
        {
            Singleton<Notice>.Instance.Show("Thông báo",
                "Số người chơi phải nằm trong khoảng từ 2-6");
            return;
        }

        // The region id is the game type's name for the three supported games. Any other type logs
        // and aborts without sending.
        string regionId;
        switch (Singleton<RoomData>.Instance.GameType)
        {
            case GameType.TypingGame:
                regionId = "TypingGame";
                break;
            case GameType.MathBattleGame:
                regionId = "MathBattleGame";
                break;
            case GameType.SailingGame:
                regionId = "SailingGame";
                break;
            default:
                Debug.LogError("Invalid Gametype: " + Singleton<RoomData>.Instance.GameType.ToString());
                return;
        }

        var roomData = new RoomGame
        {
            regionId = regionId,
            roomName = ipfName.text.Trim(),
            password = ipfPass.text,
            gameType = (int)Singleton<RoomData>.Instance.GameType,
            PlayerIndex = Singleton<Config>.Instance.UserInfo.lastSelectedCharacterIndex,
            RoomSize = _maxPlayer,
        };

        // The max player count is reused as the team count with one player per team, e.g. size 4
        // gives 4 teams of 1.
        var mathInfoConfig = new ConfigJsonMathBattleGame
        {
            Team = _maxPlayer,
            PlayersPerTeam = 1,
            IsOnlyViewer = RoomOptionParam.Instance.isMasterClientViewer
        };

        roomData.configJson = JsonConvert.SerializeObject(mathInfoConfig);
        Singleton<RoomData>.Instance.GameType = Singleton<RoomData>.Instance.GameType;
        // Disabled before sending so a second click cannot repeat the request; only a later field
        // or toggle change re-enables it.
        btnCreate.interactable = false;
        API.SendCreateRoom(roomData);
        // The password is kept in RoomOptionParam after sending, while the logged JSON has its
        // password value replaced by asterisks through the regex.
        RoomOptionParam.Instance.roomPass = roomData.password;
        Debug.LogError("Send create room normal :" + Regex.Replace(JsonConvert.SerializeObject(roomData),
            "\"password\"\\s*:\\s*\"[^\"]*\"", "\"password\":\"***\"", RegexOptions.IgnoreCase));
    }

    void UpdateCreateButtonStatus()
    {
        btnCreate.interactable = _canCreateRoom;
    }

    public string Standardize(string text)
    {
        return Regex.Replace(text, "<.*?>", string.Empty);
    }
    private string StandardizePassword(String text)
    {
        return Regex.Replace(text, @"[^0-9a-zA-Z]+", "");
    }
    /// <summary>
    /// Turning off any toggle that was on runs its handler, which clears its optional field and
    /// restores its default. The cleared name keeps Create disabled until a valid name is typed.
    /// </summary>
    public void ResetData()
    {
        ipfName.text = string.Empty;
        tgPassword.isOn = false;
        tgMaxPlayer.isOn = false;
        tgViewer.isOn = false;
        tgLanguage.isOn = false;
        btnCreate.interactable = false;
        btnExit.interactable = true;
    }
}
