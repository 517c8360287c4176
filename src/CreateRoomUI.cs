/*
 * Room-creation form with two alternative panels that share one set of handlers. Each handler and
 * getter checks which panel is active in the hierarchy to choose the matching fields. Toggle and
 * dropdown changes are written straight into RoomOptionParam.Instance, while the name, password
 * and player count are read later through the public getters and validators. The required-item and
 * reward toggles mirror each other and lock the first panel's password controls. Awake wires the
 * listeners and switches to the second panel in ticket mode; OnDisable resets the item toggles,
 * dropdowns and reward inputs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using DraneTia.APIDataType;
using Brirovel.Room;
using System.Text.RegularExpressions;
using System.Linq;

public class CreateRoomUI : MonoBehaviour
{
    /// <summary>
    /// The arrow icons take this rotation while their dropdown is expanded and the identity
    /// rotation while it is closed.
    /// </summary>
    Quaternion upward = new Quaternion(180f, 0, 0, 0);
    Quaternion downward = Quaternion.identity;

    #region Instance
    /// <summary>
    /// Awake sets this to the instance that woke most recently; other code reaches the form through
    /// it.
    /// </summary>
    public static CreateRoomUI Instance;

    [SerializeField] private GameObject firstPanel;
    [SerializeField] private GameObject secondPanel;

    [Header("First Panel Components")]
    [SerializeField] private TMP_InputField firstPanelInput;
    [SerializeField] private Toggle firstPanelPassCheckbox;
    [SerializeField] private TMP_InputField firstPanelPassInputField;
    [SerializeField] Toggle firstPanelViewerCheckbox;
    [SerializeField] private Toggle firstPanelMaxPlayersCheckbox;
    [SerializeField] private TMP_InputField firstPanelMaxPlayersInputField;
    [SerializeField] private Toggle firstPanelLanguageCheckbox;
    [SerializeField] private TMP_Dropdown firstPanelLanguageSelectionBox;

    [Header("Second Panel Components")]
    [SerializeField] private TMP_InputField secondPanelInput;
    [SerializeField] private Toggle secondPanelPassCheckbox;
    [SerializeField] private TMP_InputField secondPanelPassInputField;
    [SerializeField] Toggle secondPanelViewerCheckbox;

    [SerializeField] private Toggle secondPanelMaxPlayersCheckbox;
    [SerializeField] private TMP_InputField secondPanelMaxPlayersInputField;
    [SerializeField] private Toggle secondPanelLanguageCheckbox;
    [SerializeField] private TMP_Dropdown secondPanelLanguageSelectionBox;

    [Header("Require Item Components")]
    [SerializeField] private Toggle requireItemCheckBox;
    [SerializeField] private GameObject itemSelectContent;
    [SerializeField] private TMP_Dropdown requireItemSelectionBox;
    [SerializeField] private GameObject requireItemPrefab;
    [SerializeField] private GameObject requireItemIcon;

    [Header("Reward Item Components")]
    [SerializeField] private Toggle rewardItemCheckBox;
    [SerializeField] private GameObject rewardSelectContent;
    [SerializeField] private TMP_Dropdown rewardItemSelectionBox;
    [SerializeField] private GameObject playersReward;
    [SerializeField] private GameObject amountReward;
    [SerializeField] private TMP_InputField playersRewardInput;
    [SerializeField] private TMP_InputField amountRewardInput;
    [SerializeField] private GameObject rewardItemPrefab;
    [SerializeField] private GameObject rewardItemIcon;


    /// <summary>
    /// Used to turn dropdown option text into ticket ids. While it is null, GetTicketId returns an
    /// empty string.
    /// </summary>
    private List<Ticket> ticketList;

    private void Awake()
    {
        Instance = this;

        // Clearing these controls first keeps a repeated Awake from attaching a second copy of the
        // handlers below.
        firstPanelPassCheckbox.onValueChanged.RemoveAllListeners();
        secondPanelPassCheckbox.onValueChanged.RemoveAllListeners();
        firstPanelMaxPlayersCheckbox.onValueChanged.RemoveAllListeners();
        secondPanelMaxPlayersCheckbox.onValueChanged.RemoveAllListeners();
        requireItemCheckBox.onValueChanged.RemoveAllListeners();
        rewardItemCheckBox.onValueChanged.RemoveAllListeners();
        requireItemSelectionBox.onValueChanged.RemoveAllListeners();
        rewardItemSelectionBox.onValueChanged.RemoveAllListeners();
        firstPanelLanguageCheckbox.onValueChanged.RemoveAllListeners();
        firstPanelLanguageSelectionBox.onValueChanged.RemoveAllListeners();
        secondPanelLanguageCheckbox.onValueChanged.RemoveAllListeners();
        secondPanelLanguageSelectionBox.onValueChanged.RemoveAllListeners();

        // Each handler serves the matching control on both panels and decides at call time which
        // panel's fields to change.
        firstPanelPassCheckbox?.onValueChanged.AddListener(OnPasswordToggleValueChanged);
        secondPanelPassCheckbox?.onValueChanged.AddListener(OnPasswordToggleValueChanged);
        firstPanelMaxPlayersCheckbox?.onValueChanged.AddListener(OnMaxPlayersToggleValueChanged);
        secondPanelMaxPlayersCheckbox?.onValueChanged.AddListener(OnMaxPlayersToggleValueChanged);
        requireItemCheckBox?.onValueChanged.AddListener(OnItemToggleValueChanged);
        rewardItemCheckBox?.onValueChanged.AddListener(OnRewardToggleValueChanged);
        requireItemSelectionBox?.onValueChanged.AddListener(OnItemSelectionValueChanged);
        rewardItemSelectionBox?.onValueChanged.AddListener(OnRewardSelectionValueChanged);
        firstPanelViewerCheckbox?.onValueChanged.AddListener(OnViewerToggleValueChanged);
        secondPanelViewerCheckbox?.onValueChanged.AddListener(OnViewerToggleValueChanged);
        firstPanelLanguageCheckbox?.onValueChanged.AddListener(OnLanguageToggleValueChanged);
        firstPanelLanguageSelectionBox?.onValueChanged.AddListener(OnLanguageSelectionValueChanged);
        secondPanelLanguageCheckbox?.onValueChanged.AddListener(OnLanguageToggleValueChanged);
        secondPanelLanguageSelectionBox?.onValueChanged.AddListener(OnLanguageSelectionValueChanged);

        // In ticket mode the form opens on the second panel instead of the first.
        if (Singleton<RoomData>.Instance.Mode.Equals(RoomMode.TICKET))
        {
            Debug.LogError("RoomMode 2 " + Singleton<RoomData>.Instance.Mode.ToString());
            Instance.OpenSecondPanel();
            return;

        }
    }
    #endregion

    private void Update()
    {
        // Each arrow icon is flipped every frame for as long as its dropdown list is open.
        requireItemIcon.transform.rotation = requireItemSelectionBox.IsExpanded ? upward : downward;
        rewardItemIcon.transform.rotation = rewardItemSelectionBox.IsExpanded ? upward : downward;
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        // Chained assignments give every listed control the same value, so the item options,
        // dropdowns and reward counts start from their defaults the next time the form is shown.
        requireItemCheckBox.isOn = rewardItemCheckBox.isOn = false;

        firstPanelLanguageSelectionBox.value = secondPanelLanguageSelectionBox.value = requireItemSelectionBox.value = rewardItemSelectionBox.value = 0;
        playersRewardInput.text = amountRewardInput.text = "";
    }

    private void OnPasswordToggleValueChanged(bool toggle)
    {
        // A password and item rules cannot be combined, so the item toggles and dropdowns are
        // locked while the password toggle is on.
        requireItemCheckBox.interactable = rewardItemCheckBox.interactable = !toggle;
        requireItemSelectionBox.interactable = rewardItemSelectionBox.interactable = !toggle;


        if (firstPanel.activeInHierarchy)
        {
            firstPanelPassInputField.gameObject.SetActive(toggle);
            firstPanelPassInputField.interactable = toggle;

            // The field is emptied when it is hidden, so turning the toggle back on shows a blank
            // password.
            if (!firstPanelPassInputField.gameObject.activeSelf)
            {
                firstPanelPassInputField.text = "";
            }
        }
        else
        {
            secondPanelPassInputField.gameObject.SetActive(toggle);
            secondPanelPassInputField.interactable = toggle;

            if (!secondPanelPassInputField.gameObject.activeSelf)
            {
                secondPanelPassInputField.text = "";
            }
        }
    }

    private void OnMaxPlayersToggleValueChanged(bool toggle)
    {
        if (firstPanel.activeInHierarchy)
        {
            firstPanelMaxPlayersInputField.gameObject.SetActive(toggle);
            firstPanelMaxPlayersInputField.interactable = toggle;

            // The field is emptied when it is hidden; while the toggle is off, GetMaxPlayers
            // returns 6 without reading the field.
            if (!firstPanelMaxPlayersInputField.gameObject.activeSelf)
            {
                firstPanelMaxPlayersInputField.text = "";
            }
        }
        else
        {
            secondPanelMaxPlayersInputField.gameObject.SetActive(toggle);
            secondPanelMaxPlayersInputField.interactable = toggle;

            if (!secondPanelMaxPlayersInputField.gameObject.activeSelf)
            {
                secondPanelMaxPlayersInputField.text = "";
            }
        }        
    }

    private void OnViewerToggleValueChanged(bool toggle)
    {
        RoomOptionParam.Instance.isMasterClientViewer = toggle;
    }

    private void OnLanguageToggleValueChanged(bool toggle)
    {
        if (firstPanel.activeInHierarchy)
        {
            firstPanelLanguageSelectionBox.interactable = toggle;
            // The current choice is stored as soon as the toggle changes, so a language is set
            // even if the dropdown itself is never touched.
            RoomOptionParam.Instance.languageType = (LanguageType)firstPanelLanguageSelectionBox.value;
        }
        else
        {
            secondPanelLanguageSelectionBox.interactable = toggle;
            RoomOptionParam.Instance.languageType = (LanguageType)secondPanelLanguageSelectionBox.value;
        }
        RoomOptionParam.Instance.IsLanguageSelection = toggle;
    }

    private void OnLanguageSelectionValueChanged(int value)
    {
        // The option index is cast directly, so the dropdown order must match the LanguageType
        // enum; for example, index 2 becomes (LanguageType)2.
        RoomOptionParam.Instance.languageType = (LanguageType)value;
    }

    private void OnItemToggleValueChanged(bool toggle)
    {
        // Item rules lock only the first panel's password controls.
        firstPanelPassCheckbox.interactable = !toggle;
        firstPanelPassInputField.interactable = !toggle;

        // This mirrors the state onto the reward toggle, whose handler sets this toggle back to
        // the same value. Unity fires no further event because the value no longer changes, so the
        // two handlers stop there.
        rewardItemCheckBox.isOn = toggle;
        requireItemSelectionBox.interactable = rewardItemSelectionBox.interactable = toggle;

        // Stores the id of the option currently selected, or an empty string when no ticket
        // matches.
        RoomOptionParam.Instance.requiredTicketId = GetTicketId(requireItemSelectionBox.value, requireItemSelectionBox);
    }

    private void OnRewardToggleValueChanged(bool toggle)
    {
        firstPanelPassCheckbox.interactable = !toggle;
        firstPanelPassInputField.interactable = !toggle;

        requireItemCheckBox.isOn = toggle;
        requireItemSelectionBox.interactable = rewardItemSelectionBox.interactable = toggle;

        // The reward labels and their player and amount inputs are visible only while rewards are
        // on.
        DisplayAmountItems(toggle);

        RoomOptionParam.Instance.rewardTicketId = GetTicketId(rewardItemSelectionBox.value, rewardItemSelectionBox);
    }

    private void OnPlayersRewardToggleValueChanged(bool toggle)
    {
        playersRewardInput.gameObject.SetActive(toggle);
    }

    private void OnAmountRewardToggleValueChanged(bool toggle)
    {
        amountRewardInput.gameObject.SetActive(toggle);
    }

    private void OnItemSelectionValueChanged(int value)
    {
        // The open list is closed as soon as a choice is made.
        if (requireItemSelectionBox.IsExpanded)
        {
            requireItemSelectionBox.Hide();
        }
        RoomOptionParam.Instance.requiredTicketId = GetTicketId(value, requireItemSelectionBox);
    }

    private void OnRewardSelectionValueChanged(int value)
    {
        if (rewardItemSelectionBox.IsExpanded)
        {
            rewardItemSelectionBox.Hide();
        }
        RoomOptionParam.Instance.rewardTicketId = GetTicketId(value, rewardItemSelectionBox);
    }

    private void DisplayAmountItems(bool isOn)
    {
        playersReward.SetActive(isOn);
        amountReward.SetActive(isOn);
        playersRewardInput.gameObject.SetActive(isOn);
        amountRewardInput.gameObject.SetActive(isOn);
    }

    private string GetTicketId(int value, TMP_Dropdown dropdown)
    {
        // Returns an empty id until ticketList is set, and also when no ticket name matches the
        // option.
        if (ticketList == null)
        {
            return "";
        }
        string optionName = dropdown.options[value].text;
        // Names are compared case-insensitively, so an option "Gold" matches a ticket named
        // "GOLD"; List.Find returns the first match.
        Ticket ticket = ticketList.Find(ticket => ticket.name.ToUpper() == optionName.ToUpper());
        if (ticket == null)
        {
            return "";
        }
        return ticket.id;
    }

    #region OnClick
    public void OpenSecondPanel()
    {
        firstPanel.SetActive(false);
        secondPanel.SetActive(true);
    }

    public bool IsPassFieldToggle()
    {
        if (firstPanel.activeInHierarchy)
        {
            return firstPanelPassCheckbox.isOn;
        }
        return secondPanelPassCheckbox.isOn;
    }

    public bool IsMaxPlayersFieldToggle()
    {
        if (firstPanel.activeInHierarchy)
        {
            return firstPanelMaxPlayersCheckbox.isOn;
        }
        return secondPanelMaxPlayersCheckbox.isOn;
    }

    /// <summary>
    /// Any minus sign counts as missing input, so "-3" is reported here and never reaches the range
    /// check.
    /// </summary>
    public bool IsMaxPlayersNull()
    {
        if (firstPanel.activeInHierarchy)
        {
            return string.IsNullOrEmpty(firstPanelMaxPlayersInputField.text) || firstPanelMaxPlayersInputField.text.Contains("-");
        }
        return string.IsNullOrEmpty(secondPanelMaxPlayersInputField.text) || secondPanelMaxPlayersInputField.text.Contains("-");
    }

    /// <summary>
    /// int.Parse throws on empty or non-numeric text, so call IsMaxPlayersNull first. For example,
    /// "4" is valid, but "1" and "7" are not.
    /// </summary>
    public bool IsMaxPlayersValid()
    {
        int maxPlayers = firstPanel.activeInHierarchy ? int.Parse(firstPanelMaxPlayersInputField.text) : int.Parse(secondPanelMaxPlayersInputField.text);
        return maxPlayers >= 2 && maxPlayers <= 6;
    }

    public bool IsRequiredItemActive()
    {
        return requireItemCheckBox.isOn;
    }

    public bool IsRewardItemActive()
    {
        return rewardItemCheckBox.isOn;
    }

    public bool IsPlayersRewardNull()
    {
        return string.IsNullOrEmpty(playersRewardInput.text);
    }

    public bool IsAmountRewardNull()
    {
        return string.IsNullOrEmpty(amountRewardInput.text);
    }

    public bool IsPlayersRewardLessThanZero()
    {
        // This is false unless rewards are on and the field has text; "0" or "-5" then returns
        // true. int.Parse throws on non-numeric text.
        return IsRewardItemActive() && !IsPlayersRewardNull() && int.Parse(playersRewardInput.text) <= 0;
    }

    public bool IsAmountRewardLessThanZero()
    {
        return IsRewardItemActive() && !IsAmountRewardNull() && int.Parse(amountRewardInput.text) <= 0;
    }

    /// <summary>
    /// Each read parses the raw input again, so callers should run the null and range checks first.
    /// </summary>
    public int PlayersReward { get => int.Parse(playersRewardInput.text); }
    public int AmountReward { get => int.Parse(amountRewardInput.text); }
    #endregion

    public string Standardize(string text)
    {
        // Removes anything shaped like a tag, so "<b>Room</b>" becomes "Room" and rich-text markup
        // cannot reach the room name.
        return Regex.Replace(text, @"<.*?>", string.Empty);
    }

    public string GetRoomName()
    {
        // Both panels' names are cleaned and written back to their fields, not only the active
        // one.
        firstPanelInput.text = Standardize(firstPanelInput.text);
        secondPanelInput.text = Standardize(secondPanelInput.text); 

        if (firstPanel.activeInHierarchy)
        {
            return firstPanelInput.text;
        }
        return secondPanelInput.text;
    }

    public bool CheckRoomName()
    {
        if (firstPanel.activeInHierarchy)
        {
            // Returns true when the name contains any whitespace, as in "my room"; empty text
            // returns false.
            return firstPanelInput.text.Any(c => char.IsWhiteSpace(c));
        }
        return secondPanelInput.text.Any(c => char.IsWhiteSpace(c));
    }

    public string GetPassword()
    {
        // When the password toggle is off there is no password, and an empty string is returned.
        if (!IsPassFieldToggle())
        {
            return "";
        }
        if (firstPanel.activeInHierarchy)
        {
            return firstPanelPassInputField.text;
        }
        return secondPanelPassInputField.text;
    }

    public bool CheckRoomPass()
    {
        if (firstPanel.activeInHierarchy)
        {
            return firstPanelPassInputField.text.Any(c => char.IsWhiteSpace(c));
        }
        return secondPanelPassInputField.text.Any(c => char.IsWhiteSpace(c));
    }

    public int GetMaxPlayers()
    {
        // When the limit option is off, the count defaults to 6, the highest value
        // IsMaxPlayersValid accepts.
        if (!IsMaxPlayersFieldToggle())
        {
            return 6;
        }
        if (firstPanel.activeInHierarchy)
        {
            return int.Parse(firstPanelMaxPlayersInputField.text);
        }
        return int.Parse(secondPanelMaxPlayersInputField.text);
    }
}
