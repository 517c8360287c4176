/*
 * Renders one channel at a time from ChatData into an EnhancedScroller. SetMode clears everything,
 * refills _rows from that channel's stored list and zeroes its unread count where it has one. Live
 * messages arrive through EventManager events or ChatHandle calls into ReceiveChat. AddNewRow only
 * queues a row and marks the list dirty; LateUpdate then reloads the scroller once per frame,
 * jumping to the end if any queued row was new. On the private tab, the UIChatUsers list replaces
 * the scroller until a conversation opens, after which ChatHandle loads history and sends.
 */
using System;
using System.Collections.Generic;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using Chat;
using DraneTia.APIDataType;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Root of the Chat scene: the global, private, room and team tabs with their unread badges, the
/// message rows, and the private conversation list (UIChatUsers). Input, sending and the older
/// private messages are ChatHandle's.
/// </summary>
public class UIChat : MonoBehaviour, IEnhancedScrollerDelegate
{
    public enum ChatMode
    {
        Global,
        Private,
        Room,
        Team
    }

    /// <summary>
    /// Cell height is the base plus one CELL_LINE_SIZE for every full CHARS_PER_LINE characters;
    /// see AddNewRow.
    /// </summary>
    private const float CELL_BASE_SIZE = 120f;
    private const float CELL_LINE_SIZE = 40f;
    private const int CHARS_PER_LINE = 40;

    [SerializeField] private ChatHandle chatHandle;
    [SerializeField] private UIChatUsers chatUsers;
    [SerializeField] private EnhancedScroller scroller;
    [SerializeField] private UIChatCellView myCellViewPrefab;
    [SerializeField] private UIChatCellView otherCellViewPrefab;
    [SerializeField] private TMP_Text txtFriendName;
    [SerializeField] private Button btnGlobal;
    [SerializeField] private Button btnPrivate;
    [SerializeField] private Button btnRoom;
    [SerializeField] private Button btnTeam;
    [SerializeField] private Button btnClose;
    [SerializeField] private NotifyNumber notifyGlobal;
    [SerializeField] private NotifyNumber notifyPrivate;
    [SerializeField] private NotifyNumber notifyRoom;
    [SerializeField] private ExpandUserFuntion userInfo;
    [SerializeField] private Sprite[] frameAvatars;
    [SerializeField] private Sprite[] frameLevels;

    /// <summary>
    /// Backing data for the scroller; GetNumberOfCells, GetCellViewSize and GetCellView all index
    /// into it.
    /// </summary>
    private readonly List<UIChatItemData> _rows = new List<UIChatItemData>();
    private UIChatUserItemData _userPrivateChat;
    /// <summary>
    /// Defers reloads to LateUpdate, so the many AddNewRow calls of a channel rebuild cost one
    /// ReloadData. _isScrollToEnd stays set until that reload.
    /// </summary>
    private bool _isDirty;
    private bool _isScrollToEnd;

    public ChatMode CurrentMode { get; private set; }

    public bool ChatContentShow { get; private set; }

    /// <summary>
    /// Setting a partner also builds ChatData.ChatObjectData from the partner's id, display name
    /// and avatar frame index, shows the name and enables input.
    /// </summary>
    public UIChatUserItemData UserPrivateChat
    {
        get => _userPrivateChat;
        set
        {
            _userPrivateChat = value;
            ChatData.Instance.ChatObjectData = new ObjectChatResult(value.userId, value.displayName, value.indexFrameAvatar);
            ShowDisplayFriend(true, value.displayName);
            chatHandle.SetActiveChatInput(true);
        }
    }

    private void Start()
    {
        scroller.Delegate = this;
        btnGlobal.onClick.AddListener(() => SetMode(ChatMode.Global));
        btnPrivate.onClick.AddListener(() => SetMode(ChatMode.Private));
        btnRoom.onClick.AddListener(() => SetMode(ChatMode.Room));
        btnTeam.onClick.AddListener(() => SetMode(ChatMode.Team));
        btnClose.onClick.AddListener(OnClickClose);
        userInfo.gameObject.SetActive(false);

        EventManager.Instance.AddEvent(EventName.ReceiveChatGlobal, OnReceiveChatGlobal);
        EventManager.Instance.AddEvent(EventName.ReceiveChatPrivate, OnReceiveChatPrivate);
        EventManager.Instance.AddEvent(EventName.ReceiveChatRoom, OnReceiveChatRoom);
        Config.Instance.SetUseKeyCode();
        LoadingManager.Instance.Hide();

        ChatData chatData = ChatData.Instance;
        // The room and team tabs appear only when ChatData holds the matching id.
        btnRoom.gameObject.SetActive(!string.IsNullOrEmpty(chatData.RoomId));
        btnTeam.gameObject.SetActive(!string.IsNullOrEmpty(chatData.TeamId));
        chatUsers.Init(this, UpdateNotify);

        // Opening priority: a friend chosen elsewhere first, then a pending private conversation,
        // otherwise the default tab. Each one-shot flag is cleared when it is used.
        if (chatData.IsOpenFromFriend && chatData.PrivateFriendData != null)
        {
            chatData.IsOpenFromFriend = false;
            FriendData friend = chatData.PrivateFriendData;
            // The friend is shown only after the conversation list has loaded, through the
            // callback LoadListFriend receives.
            SetMode(ChatMode.Private, () => chatUsers.ShowPrivateFriendChat(friend));
        }
        else if (chatData.IsCalledChatPrivate && chatData.ChatObjectData != null)
        {
            chatData.IsCalledChatPrivate = false;
            // CurrentMode still holds its default, Global, here, so ShowPrivateConversation
            // switches to Private itself.
            chatHandle.ShowPrivateChatContents();
        }
        else
        {
            SetMode(DefaultMode());
        }
    }

    private void OnDestroy()
    {
        // Removes the same handlers Start added, so a destroyed UIChat receives no more chat
        // events.
        EventManager.Instance.RemoveEvent(EventName.ReceiveChatGlobal, OnReceiveChatGlobal);
        EventManager.Instance.RemoveEvent(EventName.ReceiveChatPrivate, OnReceiveChatPrivate);
        EventManager.Instance.RemoveEvent(EventName.ReceiveChatRoom, OnReceiveChatRoom);
        ChatData.Instance.IsFromAddFriendUI = false;
        Config.Instance.SetNotUseKeyCode();
    }

    private void LateUpdate()
    {
        if (!_isDirty)
        {
            return;
        }
        _isDirty = false;
        // ReloadData with 1 scrolls to the end and with 0 to the start.
        scroller.ReloadData(_isScrollToEnd ? 1f : 0f);
        _isScrollToEnd = false;
    }

    private ChatMode DefaultMode()
    {
        // Room when the player has a room id, otherwise Global; Team is never the default.
        return string.IsNullOrEmpty(ChatData.Instance.RoomId) ? ChatMode.Global : ChatMode.Room;
    }

    /// <summary>
    /// Every switch clears the rows and ChatHandle's history. The private tab hides the scroller
    /// and disables input until a partner is picked, while the other tabs rebuild from their stored
    /// lists. Team has no unread counter to reset.
    /// </summary>
    private void SetMode(ChatMode mode, Action onPrivateListLoaded = null)
    {
        CurrentMode = mode;
        Clear();
        bool isPrivate = mode == ChatMode.Private;
        ChatContentShow = !isPrivate;
        scroller.gameObject.SetActive(!isPrivate);
        chatUsers.gameObject.SetActive(isPrivate);
        ShowDisplayFriend(false, string.Empty);
        chatHandle.SetActiveChatInput(!isPrivate);
        switch (mode)
        {
            case ChatMode.Global:
                ChatData.Instance.NumberNotifyGlobal = 0;
                AddRows(ChatData.GlobalChats);
                break;
            case ChatMode.Room:
                ChatData.Instance.NumberNotifyRoom = 0;
                AddRows(ChatData.RoomChats);
                break;
            case ChatMode.Team:
                AddRows(ChatData.TeamChats);
                break;
            default:
                chatUsers.LoadListFriend(onPrivateListLoaded);
                break;
        }
        UpdateNotify();
    }

    private void AddRows(List<ChatReceiveBaseDTO> chats)
    {
        foreach (var chat in chats)
        {
            // Every stored row is passed as new, so a rebuild also scrolls to the end.
            AddNewRow(CellTypeOf(chat), chat, true);
        }
    }

    private static UIChatItemData.CellType CellTypeOf(ChatReceiveBaseDTO chat)
    {
        return Utils.IsMine(chat.Sender) ? UIChatItemData.CellType.MyText : UIChatItemData.CellType.OtherText;
    }

    /// <summary>
    /// Rebuilds only if the channel is on screen; the badges refresh either way.
    /// </summary>
    public void ReloadMode(ChatMode mode)
    {
        if (CurrentMode == mode)
        {
            SetMode(mode);
        }
        UpdateNotify();
    }

    /// <summary>
    /// Switches to Private only when needed. ShowChatContent must come after SetMode, which hides
    /// the scroller on the private tab, and the second Clear leaves the view empty for the paging
    /// that follows.
    /// </summary>
    public void ShowPrivateConversation(string userName)
    {
        if (CurrentMode != ChatMode.Private)
        {
            SetMode(ChatMode.Private);
        }
        ShowChatContent();
        Clear();
        ShowDisplayFriend(true, userName);
        chatHandle.SetActiveChatInput(true);
    }

    public void ShowTeamTab(bool isOpen)
    {
        // Opening the tab jumps to it. Closing it while it is on screen falls back to the default
        // tab.
        btnTeam.gameObject.SetActive(isOpen);
        if (isOpen)
        {
            SetMode(ChatMode.Team);
        }
        else if (CurrentMode == ChatMode.Team)
        {
            SetMode(DefaultMode());
        }
    }

    public void ShowChatContent()
    {
        ChatContentShow = true;
        scroller.gameObject.SetActive(true);
    }

    /// <summary>
    /// Also resets ChatHandle's history and paging and clears IsSetupDone. Live private messages
    /// stop appending until a conversation is set up again.
    /// </summary>
    public void Clear()
    {
        _rows.Clear();
        _isDirty = true;
        chatHandle.ClearHistory();
        ChatData.Instance.IsSetupDone = false;
    }

    public void ShowDisplayFriend(bool isShow, string displayName)
    {
        txtFriendName.gameObject.SetActive(isShow);
        txtFriendName.text = displayName;
    }

    /// <summary>
    /// The list entry is always removed. Only when it is the current partner is ChatObjectData
    /// cleared, and if the private tab is showing, the view closes with input disabled.
    /// </summary>
    public void RemoveConversation(string userName)
    {
        chatUsers.Remove(userName);
        ObjectChatResult friend = ChatData.Instance.ChatObjectData;
        if (friend == null || !string.Equals(friend.userName, userName, StringComparison.OrdinalIgnoreCase))
        {
            return;
        }
        ChatData.Instance.ChatObjectData = null;
        if (CurrentMode == ChatMode.Private)
        {
            Clear();
            ChatContentShow = false;
            scroller.gameObject.SetActive(false);
            ShowDisplayFriend(false, string.Empty);
            chatHandle.SetActiveChatInput(false);
        }
    }

    public void AddNewRow(UIChatItemData.CellType type, ChatReceiveBaseDTO chat, bool isNew)
    {
        // A cell reads the head and upper body of every sender, so both keys are always present.
        var fittings = new Dictionary<BodyPositionEnum, string>
        {
            { BodyPositionEnum.HEAD, string.Empty },
            { BodyPositionEnum.UPPER_BODY, string.Empty }
        };
        // The sender's fittings overwrite the defaults and may add other positions.
        if (chat.Fittings != null)
        {
            foreach (var fitting in chat.Fittings)
            {
                fittings[fitting.Key] = fitting.Value;
            }
        }
        // A null message becomes empty, so the length and the cell text are defined.
        string message = chat.Message ?? string.Empty;
        // Height grows by whole lines under integer division. A 95-character message gives 120 +
        // 40 × (95 / 40) = 120 + 40 × 2 = 200; anything under 40 characters stays at 120.
        _rows.Add(new UIChatItemData
        {
            cellType = type,
            content = message,
            cellSize = CELL_BASE_SIZE + CELL_LINE_SIZE * (message.Length / CHARS_PER_LINE),
            userData = new ChatReceiveDTO
            {
                Sender = chat.Sender,
                UserSendLevel = chat.UserSendLevel,
                TimeSend = chat.TimeSend,
                Fittings = fittings
            }
        });
        _isDirty = true;
        // The OR keeps a scroll request from an earlier row in the same frame, even if a later row
        // is not new.
        _isScrollToEnd |= isNew;
    }

    /// <summary>
    /// Appends a row only for the channel on screen and then zeroes its unread count; Team has
    /// none. This method never increments a count, it only refreshes the badges.
    /// </summary>
    public void ReceiveChat(ChatMode mode, ChatReceiveBaseDTO chat)
    {
        if (CurrentMode == mode)
        {
            AddNewRow(CellTypeOf(chat), chat, true);
            if (mode == ChatMode.Global)
            {
                ChatData.Instance.NumberNotifyGlobal = 0;
            }
            else if (mode == ChatMode.Room)
            {
                ChatData.Instance.NumberNotifyRoom = 0;
            }
        }
        UpdateNotify();
    }

    private void OnReceiveChatGlobal(object data)
    {
        ReceiveChat(ChatMode.Global, (ChatReceiveBaseDTO)data);
    }

    private void OnReceiveChatRoom(object data)
    {
        ReceiveChat(ChatMode.Room, (ChatReceiveBaseDTO)data);
    }

    private void OnReceiveChatPrivate(object data)
    {
        var chat = (ChatReceiveBaseDTO)data;
        ObjectChatResult friend = ChatData.Instance.ChatObjectData;
        // Appended live only when the private tab shows the conversation with this sender and its
        // setup is done. The sender is compared with the partner's userName ignoring case.
        // Otherwise the conversation list refreshes its notices.
        if (CurrentMode == ChatMode.Private && ChatContentShow && ChatData.Instance.IsSetupDone && friend != null &&
            string.Equals(friend.userName, chat.Sender, StringComparison.OrdinalIgnoreCase))
        {
            AddNewRow(UIChatItemData.CellType.OtherText, chat, true);
            // Marked seen at once, since the conversation is on screen.
            API.ChatSeen(friend.userId);
            return;
        }
        chatUsers.LoadAgainNotify();
    }

    public void UpdateNotify()
    {
        ChatData chatData = ChatData.Instance;
        notifyGlobal.Number = chatData.NumberNotifyGlobal;
        notifyPrivate.Number = chatData.NumberNotifyPrivate;
        notifyRoom.Number = chatData.NumberNotifyRoom;
    }

    public void showUserInfo(UIChatItemData data)
    {
        // The player's own rows open no profile.
        if (data.cellType == UIChatItemData.CellType.MyText)
        {
            return;
        }
        userInfo.gameObject.SetActive(true);
        // The profile is built only from the row's sender data: name, level and fittings.
        userInfo.Init(new UIChatUserItemData
        {
            displayName = data.userData.Sender,
            level = data.userData.UserSendLevel,
            fittings = data.userData.Fittings
        });
    }

    public Sprite GetFrameAvatarByIndex(int index)
    {
        return index >= 0 && index < frameAvatars.Length ? frameAvatars[index] : null;
    }

    public Sprite GetFrameLevelByIndex(int index)
    {
        return index >= 0 && index < frameLevels.Length ? frameLevels[index] : null;
    }

    private void OnClickClose()
    {
        SceneBase.Instance.RemoveScene("Chat");
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _rows.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return _rows[dataIndex].cellSize;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        UIChatItemData data = _rows[dataIndex];
        bool isMine = data.cellType == UIChatItemData.CellType.MyText;
        // Cells are recycled per prefab, one for the player's own rows and one for others; each is
        // renamed with its data index.
        var cell = scroller.GetCellView(isMine ? myCellViewPrefab : otherCellViewPrefab) as UIChatCellView;
        cell.name = "Chat" + dataIndex;
        cell.SetData(this, data, isMine);
        return cell;
    }
}
