using DraneTia;
using Brirovel.Common.DTO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using DraneTia.APIDataType;
using Brirovel.Common.Enum;
using EnhancedUI.EnhancedScroller;
using Chat;

public class UIChatUsers : MonoBehaviour, IEnhancedScrollerDelegate
{
    [SerializeField] private EnhancedScroller scroller;
    [SerializeField] private EnhancedScrollerCellView cellViewPrefab;
    [SerializeField] private Text number;
    [SerializeField] private Button btnRefresh;
    private List<UIChatUserItemData> _data = new List<UIChatUserItemData>();
    private List<UIChatCellViewUser> _cells = new List<UIChatCellViewUser>();
    private bool _allowEnter = false;
    private const int MAX_CHAT_ROW = 1000;
    private const int MAX_PERSON = 30;
    private UIChat _chat;
    private string _currentIdDisplay;
    private Action _onLoadNotify;

    private void Start()
    {
        scroller.Delegate = this;
        btnRefresh.onClick.AddListener(OnClickRefresh);
    }

    public void Init(UIChat chat, Action onDone)
    {
        _chat = chat;
        LoadNotify(onDone);
        _onLoadNotify = onDone;
    }

    public void LoadAgainNotify()
    {
        LoadNotify(_onLoadNotify);
    }

    public int GetNumberOfCells(EnhancedUI.EnhancedScroller.EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex)
    {
        return 149;
    }

    public void ActiveButtons()
    {
        foreach (var cell in _cells)
        {
            cell.EnableButton();
        }
    }

    public EnhancedScrollerCellView GetCellView(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        var cell = scroller.GetCellView(cellViewPrefab) as UIChatCellViewUser;
        cell.name = "CellUser" + dataIndex;
        cell.SetData(_data[dataIndex], this);
        cell.UserId = _data[dataIndex].userId;
        cell.NumberUnread = _data[dataIndex].numberMessageUnRead;
        cell.DisplayName = _data[dataIndex].displayName;
        cell.Index = dataIndex;
        if (!_cells.Contains(cell))
            _cells.Add(cell);
        return cell;
    }

    public UIChatCellViewUser GetUIChatUser(string displayName)
    {
        return _cells.FirstOrDefault(c => c.DisplayName.ToLower().Equals(displayName.ToLower()));
    }

    public void LoadNotify(Action onDone = null)
    {
        API.GetChatList(MAX_PERSON, 1, res =>
        {
            var data = JsonUtility.FromJson<DataAPI<ObjectChat>>(res);
            if (data.data != null && data.data.results != null)
            {
                int countNotify = 0;
                var chats = data.data.results;
                for (int i = 0; i < chats.Count; i++)
                {
                    if (chats[i].userId.Equals(_currentIdDisplay) && _chat.CurrentMode == UIChat.ChatMode.Private &&
                        _chat.ChatContentShow) // if current chat mode and this chat is messaged with current friend chat
                    {
                        API.ChatSeen(_currentIdDisplay, null);
                        continue;
                    }
                    if (chats[i].unreadMessage > 0)
                        countNotify += 1;
                }
                ChatData.Instance.NumberNotifyPrivate = countNotify;
                onDone?.Invoke();
            }
        });
    }

    public void LoadListNearUser(Action onDone = null)
    {
        scroller.ClearAll();
        _cells.Clear();
        _data.Clear();
        LoadingManager.Instance.Show(true, null, null, 3f);
        API.GetChatList(MAX_PERSON, 1, res =>
        {
            var data = JsonConvert.DeserializeObject<DataAPI<ObjectChat>>(res);
            if (data.data != null && data.data.results != null)
            {
                var chats = data.data.results;
                for (int i = 0; i < chats.Count; i++)
                {
                    var displayName = "Near" + i;
                    _data.Add(new UIChatUserItemData()
                    {
                        displayName = displayName,
                        userId = chats[i].userId,
                        numberMessageUnRead = chats[i].unreadMessage,
                        fittings = chats[i].fittings
                    });
                }
                number.text = "<color=white>Gần đây: </color>" + _data.Count;
                scroller.ReloadData();
                onDone?.Invoke();
            }
            LoadingManager.Instance.Hide();
        });
    }

    public void OnClickRefresh()
    {
        LoadListFriend();
    }

    public void LoadListFriend(Action onDone = null)
    {
        scroller.ClearAll();
        _cells.Clear();
        _data.Clear();
        LoadingManager.Instance.Show(true, null, null, 5f);
        API.GetChatList(MAX_PERSON, 1, res =>
        {
            var data = JsonConvert.DeserializeObject<DataAPI<ObjectChat>>(res);
            if (data.data != null && data.data.results != null)
            {
                var chats = data.data.results;
                for (int i = 0; i < chats.Count; i++)
                {
                    var result = chats[i];
                    _data.Add(new UIChatUserItemData()
                    {
                        displayName = result.userName,
                        userId = result.userId,
                        numberMessageUnRead = result.unreadMessage,
                        fittings = result.fittings,
                        level = result.level
                    });
                }
                number.text = "<color=white>Bạn bè: </color>" + _data.Count;
                scroller.ReloadData();
                this.gameObject.SetActive(true);
                onDone?.Invoke();
            }
            LoadingManager.Instance.Hide();
        });
    }

    public void LoadChatForUser(int id)
    {
        _chat.ShowChatContent();
        _chat.Clear();
        var cell = _cells.FirstOrDefault(x => x.Index == id);
        if (cell == null) return;
        _currentIdDisplay = cell.UserId;
        _chat.ShowDisplayFriend(true, cell.DisplayName);
        _chat.UserPrivateChat = cell.Data;
        LoadingManager.Instance.Show(true, null, null, 5f);
        API.GetChatContents(MAX_CHAT_ROW, cell.UserId, res =>
        {
            var data = JsonConvert.DeserializeObject<DraneTia.APIDataType.DataAPI<ChatContents>>(Encoding.UTF8.GetString(res));
            var chats = data.data.listData.results;
            for (int i = chats.Count - 1; i >= 0; i--)
            {
                var result = chats[i];
                bool isMine = Utils.IsMine(result.userName);
                PrivateChatReceiveDTO chat = new PrivateChatReceiveDTO
                {
                    Sender = result.userName,
                    Message = result.messageContent,
                    UserSendLevel = result.level,
                    TimeSend = Convert.ToDateTime(result.createdAt),
                    Fittings = result.fittings
                };
                _chat.AddNewRow(isMine ? UIChatItemData.CellType.MyText : UIChatItemData.CellType.OtherText, chat, true);
            }
        });
        _chat.UpdateNotify();
        ChatData.Instance.IsSetupDone = true;
    }

    public void ShowPrivateFriendChat(FriendData data)
    {
        var cell = _cells.FirstOrDefault(c => c.DisplayName.ToLower().Equals(data.userName.ToLower()));
        if (cell != null)
        {
            _cells.Remove(cell);
            _cells.Insert(0, cell);
            _cells[0].Select();
            return;
        }
        int index = _data.Count;
        var displayName = data.userName;
        var userId = data.userId;
        var chatItemData = new UIChatUserItemData()
        {
            displayName = displayName,
            userId = userId,
            indexFrameAvatar = data.lastSelectedCharacterIndex
        };
        scroller.ReloadData();
        LoadChatForUser(index + 1);
        _data.Add(chatItemData);
        _chat.UserPrivateChat = chatItemData;
    }

    public void Remove(string displayName)
    {
        scroller.ClearAll();
        var index = _data.FindIndex(x => x.displayName.ToLower().Equals(displayName.ToLower()));
        _cells.Clear();
        if (index >= 0 && index < _data.Count)
        {
            _data.RemoveAt(index);
        }
        number.text = "<color=white>Bạn bè: </color>" + _data.Count;
        scroller.ReloadData();
    }
}
