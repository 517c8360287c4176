/*
 * Drives the form for creating a ticket room. It repeats the name, password and max-player
 * validation of the normal form and adds a required-item setting and reward settings. Each time
 * the form is enabled, it requests the inventory and fills both item dropdowns from the ticket
 * list, or switches the item toggles off when there are no tickets. The two item toggles share one
 * handler that keeps them in step, locks the password while they are on, and shows the reward
 * count fields. Create is enabled only while all five validity flags hold; on click the counts are
 * range-checked and a CreateRoomDto is sent.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DraneTia;
using DraneTia.APIDataType;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using _1.Game.Scripts.DTO;
using Brirovel.Room;
using TMPro;

public class RoomCreateTicket : MonoBehaviour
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
    /// Item controls: one dropdown picks the required ticket and the other the reward ticket. The
    /// two prefabs are only used to look up icons for dropdown entries.
    /// </summary>
    [Space(10)]
    [SerializeField] private Toggle tgRequireItem;
    [SerializeField] private GameObject itemSelectContent;
    [SerializeField] private TMP_Dropdown drItemSelection, drRewardItems;
    [SerializeField] private GameObject playersReward, amountReward;
    [SerializeField] private TMP_InputField ipfNumberPlayerReward, ipfAmountReward;
    [SerializeField] private GameObject requireItemPrefab,rewardItemPrefab;
    [SerializeField] private GameObject requireItemIcon, rewardItemIcon;
    [Space(10)]
    [SerializeField] private Toggle tgRewardItem;
    [SerializeField] private GameObject rewardSelectContent;
    
    /// <summary>
    /// The two reward flags start valid because the reward fields stay hidden until the item
    /// toggles are on.
    /// </summary>
    private bool _isStableName = false;
    private bool _isStablePassword = true;
    private bool _isStableMaxPlayer = true;
    private bool _isStableNumberPlayerReward= true;
    private bool _isStableAmountReward= true;

    private bool _canCreateRoom => _isStableName && _isStablePassword && _isStableMaxPlayer && _isStableNumberPlayerReward&& _isStableAmountReward;
    private int _maxPlayer = 6;
    /// <summary>
    /// Reward counts start at 1, but the item toggle handler resets both to 0, so numbers must be
    /// typed before the create checks pass.
    /// </summary>
    private int _numberPlayerReward = 1;
    private int _amountReward = 1;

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
        ipfNumberPlayerReward.onValueChanged.AddListener(OnEditNumberPlayerReward);
        ipfAmountReward.onValueChanged.AddListener(OnEditAmountReward);
        tgRequireItem.onValueChanged.AddListener(OnTgRequireItemOrTgRewardItemChanged);
        tgRewardItem.onValueChanged.AddListener(OnTgRequireItemOrTgRewardItemChanged);
    }
    /// <summary>
    /// The inventory is refreshed every time the form becomes active. The callback runs after the
    /// request returns, and a failed fill forces both item toggles off, which also hides the reward
    /// fields.
    /// </summary>
    private void OnEnable()
    {
        API.GetInventory(() =>
        {
            if (!InitRequireItemAndReward())
            {
                tgRewardItem.isOn = false;
                tgRequireItem.isOn = false;
            }
        });
    }
    /// <summary>
    /// Returns false without touching the dropdowns when the ticket list is null or empty, so the
    /// previous options remain. Otherwise both dropdowns are cleared and rebuilt.
    /// </summary>
    public bool InitRequireItemAndReward()
    {
        if(EditorUtils.IsNullOrEmpty(Singleton<InventoryManager>.Instance.InventoryTicketDatas))
        {
            return false;
        }

        drRewardItems.options.Clear();
        drItemSelection.options.Clear();

        // Entries are deduplicated by name, so two tickets with the same name give one option.
        // GetRewardId and GetRequireItemId map the option back by case-insensitive name and take
        // the first match.
        foreach (var element in Singleton<InventoryManager>.Instance.InventoryTicketDatas)
        {
            // Icons come from components on the prefab assets, not on scene instances.
            Sprite icon = rewardItemPrefab.GetComponent<RewardItemUI>().GetRewardImage(element);
            TMP_Dropdown.OptionData itemOption = new TMP_Dropdown.OptionData(element.name, icon);
            if (!drRewardItems.options.Exists(option => option.text == itemOption.text))
            {
                drRewardItems.options.Add(itemOption);
            }
        }
        foreach (var element in Singleton<InventoryManager>.Instance.InventoryTicketDatas)
        {
            Sprite icon = requireItemPrefab.GetComponent<RequireItem>().GetItemImage(element);
            TMP_Dropdown.OptionData itemOption = new TMP_Dropdown.OptionData(element.name, icon);
            if (!drItemSelection.options.Exists(option => option.text == itemOption.text))
            {
                drItemSelection.options.Add(itemOption);
            }
        }        
        

        return true;
    }

    /// <summary>
    /// Same rule as the normal form: blank or non-numeric text makes the size invalid and a failed
    /// parse leaves _maxPlayer at 0. The 2–6 range is checked only in OnClickCreate.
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
    /// Blank or non-numeric text invalidates the count, but any integer passes here. OnClickCreate
    /// later requires a value from 1 to the room size, e.g. 3 with size 2 is rejected.
    /// </summary>
    void OnEditNumberPlayerReward(string s)
    {
        ipfNumberPlayerReward.text = s.Trim();
        _isStableNumberPlayerReward = ipfNumberPlayerReward.text.Length > 0;
        if (_isStableNumberPlayerReward )
        {
            _isStableNumberPlayerReward = int.TryParse(ipfNumberPlayerReward.text, out _numberPlayerReward);
        }
        UpdateCreateButtonStatus();
    }

    /// <summary>
    /// Any integer passes here, including 0 or negative values; the positivity check runs only when
    /// Create is clicked.
    /// </summary>
    void OnEditAmountReward(string s)
    {
        ipfAmountReward.text = s.Trim();
        _isStableAmountReward = ipfAmountReward.text.Length > 0;
        if (_isStableAmountReward )
        {
            _isStableAmountReward = int.TryParse(ipfAmountReward.text, out _amountReward);
        }
        UpdateCreateButtonStatus();
    }
    
    /// <summary>
    /// Keeps only ASCII letters and digits and needs at least two of them, as in the normal form.
    /// </summary>
    void OnEditPassword(string s)
    {
        ipfPass.text = StandardizePassword(s).Trim();
        _isStablePassword = ipfPass.text.Length > 1;
        UpdateCreateButtonStatus();
    }

    /// <summary>
    /// Tag-shaped text and leading spaces are removed; more than two non-blank characters are
    /// required.
    /// </summary>
    void OnEditRoomName(string s)
    {
        ipfName.text = Standardize(s).TrimStart();
        _isStableName = ipfName.text.Trim().Length > 2 ;
        UpdateCreateButtonStatus();
    }

    /// <summary>
    /// The current dropdown index is cast straight to LanguageType and stored even when only the
    /// toggle changes.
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
    /// Off restores size 6 and marks the size valid; on shows an empty field that must be filled
    /// before Create is enabled.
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
    /// Also reached when the item toggle handler forces the password toggle off.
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
    /// Both item toggles call this handler, and it sets both to the new value, so one click runs it
    /// twice, once per toggle, with the same value. With no tickets, turning either toggle on is
    /// undone at once and a notice is shown.
    /// </summary>
    void OnTgRequireItemOrTgRewardItemChanged(bool isOn) // hàm xử lý toogle reward
    {
        if (isOn && EditorUtils.IsNullOrEmpty(Singleton<InventoryManager>.Instance.InventoryTicketDatas))
        {
            // Setting the toggles off here re-enters this handler with false, which clears and
            // hides the reward fields before the notice appears.
            tgRewardItem.isOn = tgRequireItem.isOn  = false;
            Singleton<Notice>.Instance.Show("Thông báo",
                "Bạn không đủ vé để tạo phòng");
            return;
        }
        // Counts reset to 0 both ways. After switching on, both numbers must be typed; after
        // switching off, NumOfReward is still sent as 0.
        _numberPlayerReward = 0;
        _amountReward = 0;
        // Item rooms cannot also have a password. The toggle is forced off, which clears the
        // password and marks it valid, and both password controls stay locked while the items are
        // on.
        if (isOn)
        {
            tgPassword.isOn = false;
        }

        tgPassword.interactable = !isOn;
        ipfPass.interactable = !isOn;
        
        
        tgRewardItem.isOn = isOn;
        tgRequireItem.isOn = isOn;
        playersReward.gameObject.SetActive(isOn);
        amountReward.gameObject.SetActive(isOn);

        ipfNumberPlayerReward.gameObject.SetActive(isOn);
        ipfAmountReward.gameObject.SetActive(isOn);
        
        // Clearing the texts may call the edit handlers and mark the reward flags invalid, so the
        // flags are set again below, after this step.
        if (!isOn)
        {
            ipfAmountReward.text  = string.Empty;
            ipfNumberPlayerReward.text = string.Empty;
        }

        drItemSelection.interactable = drRewardItems.interactable = isOn;
        drItemSelection.gameObject.SetActive(isOn);
        drRewardItems.gameObject.SetActive(isOn);
        
        
        // Off makes both reward flags valid; on makes them invalid until numbers are typed,
        // keeping Create disabled.
        _isStableNumberPlayerReward = _isStableAmountReward = !isOn;
        UpdateCreateButtonStatus();
    }

    void OnClickExit()
    {
        gameObject.SetActive(false);
        RoomUI.Instance.ShowRoomList();
        RoomOptionParam.Instance.ResetMasterClientViewer();
    }

    /// <summary>
    /// Checks run in order: room size 2–6, then, with rewards on, a number rewarded from 1 to the
    /// size, then an amount of at least 1. For example, size 4 with 5 rewarded fails the second
    /// check. Each failure shows a notice and returns without sending.
    /// </summary>
    void OnClickCreate()
    {
        if (_maxPlayer < 2 || _maxPlayer > 6)
        {
            Singleton<Notice>.Instance.Show("Thông báo",
                "Số người chơi phải nằm trong khoảng từ 2-6");
            return;
        }
        if (tgRewardItem.isOn)
        {
            if (_numberPlayerReward < 1 || _numberPlayerReward > _maxPlayer)
            {
                Singleton<Notice>.Instance.Show("Thông báo",
                    "Số người được thưởng phải lớn hơn 0 và nhỏ hơn hoặc bằng số người chơi tối đa trong phòng");
                return;
            }
        }
        if (tgRewardItem.isOn && _amountReward < 1)
        {
            Singleton<Notice>.Instance.Show("Thông báo",
                "Số lượng phần thưởng phải lớn hơn 0");
            return;
        }
        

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

        // With the item toggles off, RequiredItem is an empty string and ListRewardItem is null.
        var roomData = new CreateRoomDto
        {
            RegionId = regionId,
            RoomName = ipfName.text.Trim(),
            Password = ipfPass.text,
            GameType = Singleton<RoomData>.Instance.GameType,
            PlayerIndex = Singleton<Config>.Instance.UserInfo.lastSelectedCharacterIndex,
            RoomSize = _maxPlayer,
            RequiredItem = GetRequireItemId(),
            ListRewardItem = tgRewardItem.isOn ? new List<RewardItem>{GetRewardId()} : null,
            NumOfReward = _numberPlayerReward
        };

        // The max player count is reused as the team count with one player per team.
        var mathInfoConfig = new ConfigJsonMathBattleGame
        {
            Team = _maxPlayer,
            PlayersPerTeam = 1,
            IsOnlyViewer = RoomOptionParam.Instance.isMasterClientViewer
        };

        roomData.ConfigJson = JsonConvert.SerializeObject(mathInfoConfig);
        Singleton<RoomData>.Instance.GameType = Singleton<RoomData>.Instance.GameType;
        // Disabled before the request so a second click cannot send it again; later edits
        // re-enable it through UpdateCreateButtonStatus.
        btnCreate.interactable = false;
        API.SendCreateRoom(roomData);
        RoomOptionParam.Instance.roomPass = roomData.Password;
        Debug.LogError("Send create room with ticket :" + Regex.Replace(JsonConvert.SerializeObject(roomData),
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
    /// Maps the selected dropdown text back to a ticket by case-insensitive name and pairs its id
    /// with the typed amount. Returns null when rewards are off or when no ticket matches.
    /// </summary>
    private RewardItem GetRewardId()
    {
        if (tgRewardItem.isOn)
        {
            // The dropdown must hold at least one option here; InitRequireItemAndReward fills it
            // when the inventory has tickets.
            string selectedOption = drRewardItems.options[drRewardItems.value].text;
            
            var foundTicket =
             Singleton<InventoryManager>.Instance.InventoryTicketDatas.Find(ticket => ticket.name.ToUpper() == selectedOption.ToUpper());
            if (foundTicket == null)
            {
                return null;
            }
            
            return new RewardItem
            {
                Id = foundTicket.id,
                Amount = _amountReward
            };
        }
        return null;
    }
    
    /// <summary>
    /// Reads the reward toggle, which the shared handler keeps equal to the require toggle. Returns
    /// an empty string when that toggle is off or when the selected name matches no ticket.
    /// </summary>
    private string GetRequireItemId()
    {
        if (tgRewardItem.isOn)
        {
            string selectedOption = drItemSelection.options[drItemSelection.value].text;
            
            var foundTicket =
                Singleton<InventoryManager>.Instance.InventoryTicketDatas.Find(ticket => ticket.name.ToUpper() == selectedOption.ToUpper());
            if (foundTicket == null)
            {
                return "";
            }
            return foundTicket.id;
        }
        return "";
    }

    /// <summary>
    /// Turning the require toggle off also turns the reward toggle off through the shared handler,
    /// and the dropdowns return to their first entry.
    /// </summary>
    public void ResetData()
    {
        ipfName.text = string.Empty;
        tgPassword.isOn = false;
        tgMaxPlayer.isOn = false;
        tgViewer.isOn = false;
        tgLanguage.isOn = false;
        tgRequireItem.isOn = false;
        btnCreate.interactable = false;
        btnExit.interactable = true;
        drItemSelection.value = 0;
        drRewardItems.value = 0;
    }
}
