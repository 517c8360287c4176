/*
 * Displays one user in a chat user list with an unread badge and an avatar, and defines the item
 * data class that feeds it. SetData stores the data and the owning list and rewires the chat
 * button. Selecting the cell asks the list to load this user's chat by Index. When messages are
 * unread, it also zeroes the badge and reports the chat as seen, with the list's notify reload as
 * the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using TMPro;
using Newtonsoft.Json;
using Brirovel.Common.Enum;
using DraneTia.APIDataType;
using Brirovel.ClientSocket;

public class UIChatCellViewUser : EnhancedScrollerCellView
{
    [SerializeField]
    private NotifyNumber notify;
    [SerializeField]
    private Text txtStatus;
    [SerializeField]
    private Image frameLevel;
    [SerializeField]
    private Image iconOffline;
    [SerializeField]
    private Image iconOnline;
    [SerializeField]
    Image femaleIcon;
    [SerializeField]
    Image maleIcon;
    [SerializeField]
    AvatarDisplay avatar;
    [SerializeField]
    Button privateChatBtn;
    [SerializeField]
    Button addFriendBtn;
    private int _numberUnread;
    public string DisplayName { get; set; }
    public string UserId { get; set; }
    public string TimeInitilize { get; set; }
    public int CharacterIndex { get; set; }
    public int Index { get; set; }
    public bool _isHasNewMessage
    {
        get
        {
            return NumberUnread > 0;
        }
    }
    public int NumberUnread
    {
        get
        {
            return _numberUnread;
        }
        set
        {
            _numberUnread = value;
            // The setter pushes the count into the badge, so assigning 0 also hides it.
            notify.Number = value;
        }
    }
    private UIChatUsers _chatUsers;
    public UIChatUserItemData Data { get; set; }
    public NotifyNumber NotifyNumber
    {
        get
        {
            return notify;
        }
    }
    public void SetData(UIChatUserItemData data, UIChatUsers chatUsers)
    {
        Data = data;
        _chatUsers = chatUsers;
        // Removing before adding keeps a single listener when a recycled cell receives SetData
        // again; otherwise each reuse would add another call per click.
        privateChatBtn.onClick.RemoveListener(OnClickSelectFriendChat);
        privateChatBtn.onClick.AddListener(OnClickSelectFriendChat);
        addFriendBtn.onClick.RemoveListener(OnClickAddFriend);
        addFriendBtn.onClick.AddListener(OnClickAddFriend);
        DisplayName = data.displayName;
        // Only the display name and avatar fields come from the data; UserId and Index are not set
        // here, so callers must assign both before a click, because selection passes them on.
        avatar.Initialized(false, data.fittings, data.displayName, data.level);
    }

    /// <summary>
    /// Lets code select this user as if the chat button had been clicked.
    /// </summary>
    public void Select()
    {
        OnClickSelectFriendChat();
    }

    private void OnClickSelectFriendChat()
    {
        _chatUsers.LoadChatForUser(Index);
        if (_isHasNewMessage)
        {
            NumberUnread = 0;
            API.ChatSeen(UserId, _chatUsers.LoadAgainNotify);
        }
    }

    private void OnClickAddFriend()
    {
    }

    public void EnableButton()
    {
        privateChatBtn.interactable = true;
    }

    private void DisableButton()
    {
        privateChatBtn.interactable = false;

    }
}

/// <summary>
/// Plain data for one user row; of its fields, SetData reads only displayName, fittings and level.
/// </summary>
public class UIChatUserItemData
{
    public string displayName;
    public string userId;
    public int numberMessageUnRead;
    public int level;
    public bool isFemale;
    public bool isOnline;
    public bool isMyFriend;
    public string description;
    public int indexFrameAvatar;
    public int indexFrameLevel;
    public Dictionary<BodyPositionEnum, string> fittings;
}
