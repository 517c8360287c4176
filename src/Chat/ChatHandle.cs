/*
 * Handles sending and paging of private history for the chat window, alongside UIChat, which owns
 * the tabs and rows. OnClickSend picks the channel action from UIChat.CurrentMode, fills a
 * ChatSendDTO from ChatData and passes it to the socket client. Paging state lives in _loadedUser,
 * _chatUnitIndex and _isLastMess: LoadOldMessage requests a page through API, and callers of
 * SetFirstLoad, SetChatUnitIndex and SetIsLastMess move that cursor. Units and time stamps are
 * placed at the top of content by Spawn. ClearHistory resets all of it whenever UIChat clears.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Brirovel.ClientSocket;
using Brirovel.Common.DTO;
using Brirovel.Room;
using DraneTia.APIDataType;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Chat
{
    /// <summary>
    /// Controller of the chat window (UIChat): sends from the input to the current tab's channel,
    /// keeps the team channel, and pages older private messages into its history pane, newest
    /// first, each prepended above the ones already shown, with a time stamp between groups.
    /// </summary>
    public class ChatHandle : MonoBehaviour
    {
        /// <summary>
        /// Number of messages requested for each page of private history.
        /// </summary>
        private const int PAGE_SIZE = 20;
        /// <summary>
        /// Minimum gap, in minutes, between two messages before HandleTime inserts a new time
        /// stamp.
        /// </summary>
        private const int TIME_GAP_MINUTES = 5;

        /// <summary>
        /// Set in Awake and cleared in OnDestroy only if it still points here. If another
        /// ChatHandle has since taken Instance, destroying this one leaves that other one in place.
        /// </summary>
        public static ChatHandle Instance { get; private set; }

        [SerializeField] private UIChat uiChat;
        [SerializeField] private TMP_InputField inputChat;
        [SerializeField] private Button btnSend;
        [SerializeField] private Button btnLoadOldMessage;
        [SerializeField] private Transform content;
        [SerializeField] private ChatUnit myChatUnitPrefab;
        [SerializeField] private ChatUnit otherChatUnitPrefab;
        [SerializeField] private TimeChat timeChatPrefab;
        [SerializeField] private Transform notifyParent;
        [SerializeField] private NotifyUnFriend notifyUnFriend;
        [SerializeField] private ButtonStatusControl buttonStatusControl;
        [SerializeField] private Sprite[] avatarSprites;

        /// <summary>
        /// Maps each conversation, keyed by lower-cased user name, to the time string last stored
        /// by SetCurTimeChat. DeleteChatContents removes one entry and ClearHistory empties the
        /// map.
        /// </summary>
        private readonly Dictionary<string, string> _curTimeChats = new Dictionary<string, string>();
        /// <summary>
        /// Lower-cased name of the user whose first page has been requested. Null means the next
        /// LoadOldMessage asks from int.MaxValue.
        /// </summary>
        private string _loadedUser;
        /// <summary>
        /// Position passed to GetChatContents on every page after the first; it is 0 after
        /// ClearHistory.
        /// </summary>
        private int _chatUnitIndex;
        /// <summary>
        /// True when no older messages remain. It starts true, so paging stays off until
        /// ShowPrivateChatContents turns it off.
        /// </summary>
        private bool _isLastMess = true;

        public Transform NotifyParent => notifyParent;

        public bool IsLoadOldMessage { get; set; }

        private void Awake()
        {
            Instance = this;
            btnSend.onClick.AddListener(OnClickSend);
            btnLoadOldMessage.onClick.AddListener(LoadOldMessage);
            btnLoadOldMessage.gameObject.SetActive(false);
            notifyUnFriend.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        private void Update()
        {
            // Enter sends only while the send button is interactable. SetActiveChatInput toggles
            // the button together with the field, so a disabled input, such as the private tab
            // with no partner, also blocks the key.
            if ((Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) && btnSend.interactable)
            {
                OnClickSend();
            }
        }

        private void OnClickSend()
        {
            // The text is trimmed, so whitespace-only input sends nothing and leaves the field as
            // it is.
            string message = inputChat.text.Trim();
            if (string.IsNullOrEmpty(message))
            {
                return;
            }
            ChatData chatData = ChatData.Instance;
            var data = new ChatSendDTO { Message = message };
            UserChatAction action;
            switch (uiChat.CurrentMode)
            {
                case UIChat.ChatMode.Global:
                    // Global chat is rate limited. Without permission, the remaining wait is shown
                    // and nothing is sent or cleared; with it, permission is taken and the
                    // countdown started before sending.
                    if (!GlobalChatCountDown.Instance.sendPermission)
                    {
                        TimerNotify.Instance.gameObject.SetActive(true);
                        TimerNotify.Instance.SetData(GlobalChatCountDown.Instance.remainingTime);
                        return;
                    }
                    GlobalChatCountDown.Instance.sendPermission = false;
                    GlobalChatCountDown.Instance.TimeCountDown();
                    action = UserChatAction.GLOBAL_CHAT;
                    break;
                case UIChat.ChatMode.Private:
                    // A private send needs a partner with a user id; without one the text stays in
                    // the input.
                    if (chatData.ChatObjectData == null || string.IsNullOrEmpty(chatData.ChatObjectData.userId))
                    {
                        return;
                    }
                    data.ReceiverId = chatData.ChatObjectData.userId;
                    action = UserChatAction.FRIEND_CHAT;
                    break;
                case UIChat.ChatMode.Room:
                    data.RoomId = chatData.RoomId;
                    action = UserChatAction.ROOM_CHAT;
                    break;
                // Team is the fallback for any other mode and carries both the room id and the
                // team id.
                default:
                    data.RoomId = chatData.RoomId;
                    data.TeamId = chatData.TeamId;
                    action = UserChatAction.TEAM_CHAT;
                    break;
            }
            UserSocketClient.SendChatContents(action, data);
            // The server echoes a private message to its sender too, but the socket client drops
            // echoes of my own private messages, so mine is shown here.
            if (action == UserChatAction.FRIEND_CHAT)
            {
                // The row is built locally with the current UTC time, the player's level and
                // SkinManager's skins. Passing true as isNew makes UIChat scroll to the end.
                uiChat.AddNewRow(UIChatItemData.CellType.MyText, new PrivateChatReceiveDTO
                {
                    Sender = GetName(),
                    Message = message,
                    UserSendLevel = Config.Instance.UserInfo.level,
                    TimeSend = DateTime.UtcNow,
                    Fittings = SkinManager.Instance.SkinUsers
                }, true);
            }
            // The input is cleared only after a send; every early return above keeps the text.
            ClearChatInput();
        }

        private void LoadOldMessage()
        {
            ObjectChatResult friend = ChatData.Instance.ChatObjectData;
            // Does nothing while a page is pending, once no older messages remain, or when there
            // is no partner.
            if (IsLoadOldMessage || _isLastMess || friend == null)
            {
                return;
            }
            // Nothing here resets IsLoadOldMessage or re-enables the button, so another page waits
            // until both are reset through the public setter and ActiveAllBtn(true).
            // CheckFirstLoad compares against _loadedUser, which ClearHistory nulls. After any tab
            // switch, the next request therefore starts from int.MaxValue instead of a stale
            // _chatUnitIndex.
            IsLoadOldMessage = true;
            ActiveAllBtn(false);
            // Asks for the messages older than the oldest shown, so the first page is the newest one.
            API.GetChatContents(PAGE_SIZE, CheckFirstLoad(friend.userName) ? int.MaxValue : _chatUnitIndex, friend.userId);
        }

        public void ShowPrivateChatContents()
        {
            ObjectChatResult friend = ChatData.Instance.ChatObjectData;
            if (friend == null)
            {
                return;
            }
            uiChat.ShowPrivateConversation(friend.userName);
            // Has to follow ShowPrivateConversation, whose Clear calls ClearHistory and sets
            // _isLastMess back to true. In the other order, LoadOldMessage would return at once
            // and no history would load.
            SetIsLastMess(false);
            LoadOldMessage();
            API.ChatSeen(friend.userId);
            // Set last because Clear inside ShowPrivateConversation resets it.
            // UIChat.OnReceiveChatPrivate appends live messages only while it is true.
            ChatData.Instance.IsSetupDone = true;
        }

        public void ClearHistory()
        {
            // Walks backwards over content's children, destroying message units and time stamps
            // alike.
            for (int i = content.childCount - 1; i >= 0; i--)
            {
                Destroy(content.GetChild(i).gameObject);
            }
            _curTimeChats.Clear();
            _loadedUser = null;
            _chatUnitIndex = 0;
            // Also hides the load-older button until a conversation sets the flag back to false.
            SetIsLastMess(true);
        }

        public ChatUnit MyChatUnitSpawer()
        {
            return Spawn(myChatUnitPrefab);
        }

        /// <summary>
        /// Names the unit after the mode and the sender; for example, mode PRIVATE and user name u1
        /// give "PRIVATE u1".
        /// </summary>
        public ChatUnit OtherChatUnitSpawer(string userName, CHAT_MODE mode)
        {
            ChatUnit unit = Spawn(otherChatUnitPrefab);
            unit.name = mode + " " + userName;
            return unit;
        }

        /// <summary>
        /// Instantiates under content and moves the item to the first sibling, so each call places
        /// its item above everything already shown.
        /// </summary>
        private T Spawn<T>(T prefab) where T : Component
        {
            T item = Instantiate(prefab, content);
            item.transform.SetAsFirstSibling();
            return item;
        }

        /// <summary>
        /// Spawns a local-time stamp above the history unless createdAt parses and lies less than
        /// TIME_GAP_MINUTES before curTime. For example, curTime 10:07 with createdAt 10:03 is 4
        /// minutes apart and gets no stamp, while 10:09 is 6 minutes and gets one. An unparsable
        /// curTime spawns nothing, and a null or unparsable createdAt always gets a stamp.
        /// </summary>
        public void HandleTime(string curTime, string createdAt = null)
        {
            if (!TryParseTime(curTime, out DateTime time))
            {
                return;
            }
            if (createdAt != null && TryParseTime(createdAt, out DateTime older) && (time - older).TotalMinutes < TIME_GAP_MINUTES)
            {
                return;
            }
            Spawn(timeChatPrefab).SetTime(time.ToLocalTime().ToString("HH:mm dd/MM/yyyy"));
        }

        /// <summary>
        /// Parses with the invariant culture and treats a string without a zone as UTC. Every
        /// result is converted to UTC, so the subtraction in HandleTime compares like with like.
        /// </summary>
        private static bool TryParseTime(string value, out DateTime time)
        {
            return DateTime.TryParse(value, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time);
        }

        /// <summary>
        /// Names are lower-cased on every read and write, so lookups ignore case; an unknown name
        /// returns an empty string.
        /// </summary>
        public string GetCurTimeChat(string userName)
        {
            return _curTimeChats.TryGetValue(userName.ToLower(), out string time) ? time : string.Empty;
        }

        public void SetCurTimeChat(string time)
        {
            // Keys by the currently selected partner, so ChatObjectData has to be set before this
            // is called.
            _curTimeChats[ChatData.Instance.ChatObjectData.userName.ToLower()] = time;
        }

        public void SetChatUnitIndex(int index)
        {
            _chatUnitIndex = index;
        }

        /// <summary>
        /// The load-older button is visible exactly while more pages remain.
        /// </summary>
        public void SetIsLastMess(bool isLastMess)
        {
            _isLastMess = isLastMess;
            btnLoadOldMessage.gameObject.SetActive(!isLastMess);
        }

        /// <summary>
        /// Returns true until SetFirstLoad(false) records this name; the comparison uses
        /// lower-cased names.
        /// </summary>
        public bool CheckFirstLoad(string userName)
        {
            return _loadedUser != userName.ToLower();
        }

        public void SetFirstLoad(bool isFirstLoad)
        {
            // Passing false records the current partner as loaded. Passing true forgets it, so the
            // next request starts from int.MaxValue again.
            _loadedUser = isFirstLoad ? null : ChatData.Instance.ChatObjectData.userName.ToLower();
        }

        // Only the paging button waits for its page: the full conversation load (UIChatUsers) turns this off
        // too and never back on.
        public void ActiveAllBtn(bool active)
        {
            btnLoadOldMessage.interactable = active;
        }

        /// <summary>
        /// The field and the send button toggle together, and Update's Enter check relies on the
        /// button's state.
        /// </summary>
        public void SetActiveChatInput(bool active)
        {
            inputChat.interactable = active;
            btnSend.interactable = active;
        }

        public void ClearChatInput()
        {
            inputChat.text = string.Empty;
        }

        public void UpdateNotifyNumber()
        {
            uiChat.UpdateNotify();
        }

        public string GetName()
        {
            return Config.Instance.UserInfo.displayName;
        }

        public Sprite GetSpriteByIndex(int index)
        {
            // An out-of-range index, negative ones included, returns null instead of throwing.
            return index >= 0 && index < avatarSprites.Length ? avatarSprites[index] : null;
        }

        public ButtonStatusControl GetButtonStatusControl()
        {
            return buttonStatusControl;
        }

        /// <summary>
        /// Deserializes the string form of Data. A payload without a sender is dropped before it
        /// reaches ChatData or UIChat. A valid message is always stored, but UIChat adds a row only
        /// if the team tab is open.
        /// </summary>
        public void HandleRecvTeamMessage(SocketRequestMessage<UserChatAction> messageResponse)
        {
            var chat = JsonConvert.DeserializeObject<ChatInRoomReceiveDTO>(messageResponse.Data.ToString());
            if (chat == null || string.IsNullOrEmpty(chat.Sender))
            {
                return;
            }
            ChatData.Instance.ReceiveTeamMessage(chat);
            uiChat.ReceiveChat(UIChat.ChatMode.Team, chat);
        }

        public void OpenTeamChatTab(bool isOpen)
        {
            uiChat.ShowTeamTab(isOpen);
        }

        public void ResetTeamChat()
        {
            // Clears the static list, then rebuilds the tab only if it is the one on screen.
            ChatData.TeamChats.Clear();
            uiChat.ReloadMode(UIChat.ChatMode.Team);
        }

        public void ResetGlobalChat()
        {
            ChatData.GlobalChats.Clear();
            // The global unread count is also zeroed, so the badge matches the emptied list.
            ChatData.Instance.NumberNotifyGlobal = 0;
            uiChat.ReloadMode(UIChat.ChatMode.Global);
        }

        public void UnfriendHandle(string userName)
        {
            ObjectChatResult friend = ChatData.Instance.ChatObjectData;
            // The name comparison ignores case. Any user other than the open partner has the
            // stored time and the list entry removed at once.
            if (friend != null && string.Equals(friend.userName, userName, StringComparison.OrdinalIgnoreCase))
            {
                // The open conversation is closed once the player has read why (NotifyUnFriend).
                notifyUnFriend.gameObject.SetActive(true);
                notifyUnFriend.SetData(userName);
                return;
            }
            DeleteChatContents(userName);
        }

        public void DeleteChatContents(string userName)
        {
            // The key is lower-cased to match how SetCurTimeChat stored it.
            _curTimeChats.Remove(userName.ToLower());
            uiChat.RemoveConversation(userName);
        }
    }
}
