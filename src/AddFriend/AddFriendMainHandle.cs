/*
 * Runs the friends screen. Each tab button sets a mode that toggles that mode's UI elements,
 * clears the row container and requests a list from the API. The request's callback spawns one
 * FriendUnit row per entry, then updates the count label and the notice panels. The container's
 * children are the shared state: local search only hides rows, while server search and tab changes
 * replace them. Socket event handlers and row actions patch rows in place according to the current
 * mode. Tab buttons are disabled while a list request is pending and re-enabled when its results
 * are filled in.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DraneTia;
using DraneTia.APIDataType;
using Brirovel.Common;
using Brirovel.Common.DTO;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace AddFriend
{
    public class AddFriendMainHandle : MonoBehaviour
    {
        /// <summary>
        /// Parent of the spawned FriendUnit rows. Counting, searching and lookups by user id all
        /// walk its direct children.
        /// </summary>
        [SerializeField] private RectTransform friendList;
        /// <summary>
        /// Objects shown only in the matching mode. ResetMode turns all four groups off, then
        /// SetMode turns the chosen group on, skipping null entries.
        /// </summary>
        [SerializeField] private List<GameObject> searchModeElements = new List<GameObject>();
        [SerializeField] private List<GameObject> myFriendModeElements = new List<GameObject>();
        [SerializeField] private List<GameObject> rqSendListModeElements = new List<GameObject>();
        [SerializeField] private List<GameObject> rqRevListModeElements = new List<GameObject>();
        /// <summary>
        /// Row prefab that FriendUnitSpawer clones into friendList.
        /// </summary>
        [SerializeField] private FriendUnit friendUnitExample;
        [SerializeField] private GameObject friendInforExample;
        /// <summary>
        /// Indexed by character index to pick an avatar or model; GetSpriteByIndex and
        /// GetModelByIndex clamp out-of-range indexes.
        /// </summary>
        [SerializeField] private List<CharacterData> characterDatas = new List<CharacterData>();

        // Button
        [SerializeField] private Button searchTabBtn;
        [SerializeField] private Button searchFriendBtn;
        [SerializeField] private Button myFriendBtn;
        [SerializeField] private Button friendRqSendListBtn;
        [SerializeField] private Button friendRqRecvListBtn;
        [SerializeField] private Button backBtn;
        [SerializeField] private Button searchSwitchBtn;
        [SerializeField] private Button cancelSearchBtn;
        [SerializeField] private Button quickSendBtn;
        [SerializeField] private Button quickReceiveBtn;

        [SerializeField] private InputField txtSearchChar;
        [SerializeField] private Text txtFriendNumber;
        [SerializeField] private NoResultNoty noResult;
        [SerializeField] private GameObject SearchFriendSwitch;
        [SerializeField] private GameObject MyFriendFuntions;
        [SerializeField] private GameObject searchTutorial;
        [SerializeField] private GameObject notifyShortSearchChar;
        [SerializeField] private TMP_Text txtNewRequestNumber;
        [SerializeField] private ConfirmUnFriend confirmUnFriend;
        [SerializeField] private FriendMesage friendMessage;
        /// <summary>
        /// Hidden whenever the mode actually changes.
        /// </summary>
        [SerializeField] private List<GameObject> subPopups;

        public ConfirmUnFriend GetConfirmUnFriend()
        {
            return confirmUnFriend;
        }

        public void UpdateStatusQuickReceiveBtn()
        {
            // Enabled only while at least one row in the container reports an unreceived gift.
            quickReceiveBtn.interactable = HasGiftNotReceive();
        }

        public FriendMesage GetFriendMesage()
        {
            return friendMessage;
        }

        // INPUT
        private bool _IsSearching; // Trong chế độ tìm kiếm
        /// <summary>
        /// Suffixes appended after the green count: the first in list modes, the second in search
        /// mode.
        /// </summary>
        private const string DefaultFriNumber = "<color=white>/50</color>";
        private const string DefaultResultNumber = "<color=white>/10</color>";

        private string _lastSearchChar = "";

        /// <summary>
        /// Value behind the badge set by SetNewRequestNumber; incoming-request events outside the
        /// received-requests tab increment it.
        /// </summary>
        private int newRequestNumber;

        public bool IsSearching
        {
            set => _IsSearching = value;
        }

        /// <summary>
        /// ConfirmUnFriend clears this while it is open, so Return goes to its accept button
        /// instead of starting a search.
        /// </summary>
        private bool _isUseEnterKey = true;

        public bool IsUseEnterKey
        {
            set => _isUseEnterKey = value;
        }

        /// <summary>
        /// Set in Awake; the most recently awakened instance wins.
        /// </summary>
        public static AddFriendMainHandle Instance;

        /// <summary>
        /// Hides the loading overlay and attaches each button's click handler.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            Singleton<LoadingManager>.Instance.Hide();
            searchTabBtn.onClick.AddListener(OnClickSearch);
            myFriendBtn.onClick.AddListener(OnClickMyFriend);
            searchFriendBtn.onClick.AddListener(OnClickSearchFriend);
            friendRqSendListBtn.onClick.AddListener(OnClickSendRequestFriend);
            friendRqRecvListBtn.onClick.AddListener(OnClickReceiveRequestFriend);
            backBtn.onClick.AddListener(OnClickBack);
            searchSwitchBtn.onClick.AddListener(OnClickSearchTabSwitch);
            cancelSearchBtn.onClick.AddListener(onClickCancelSearch);
            quickReceiveBtn.onClick.AddListener(HandleQuickReceiveGift);
        }

        /// <summary>
        /// Shows the loading overlay with a 5 timeout and loads the gift scene additively. It then
        /// polls every 100 ms until ReceiveGiftPopupManager.Instance is non-null, and only then
        /// calls API.ReceiveGifts.
        /// </summary>
        private async void HandleQuickReceiveGift()
        {
            Singleton<LoadingManager>.Instance.Show(false, timeOut: 5);
            Singleton<SceneBase>.Instance.LoadScene("ReceiveGift", LoadSceneMode.Additive);
            while (!ReceiveGiftPopupManager.Instance)
            {
                await Task.Delay(100);
            }

            API.ReceiveGifts();
        }

        /// <summary>
        /// Reopens the friend tab by invoking its button. This refetches the rows, and
        /// FillFriendList then re-evaluates the quick-receive button.
        /// </summary>
        public void HandleQuickReceiveSuccess()
        {
            myFriendBtn.onClick.Invoke();
        }

        /// <summary>
        /// Each enable reopens the friend tab and calls API.RequestCount. The searching flag is
        /// cleared right after. Because the list arrives later, an empty friend list shows the
        /// switch-to-search prompt rather than the no-result notice.
        /// </summary>
        private void OnEnable()
        {
            if (myFriendBtn)
            {
                myFriendBtn.onClick.Invoke();
                API.RequestCount();
            }

            _IsSearching = false;
        }

        private void Update()
        {
            // Return takes the same path as the search button, in both server and local mode.
            if (_isUseEnterKey && Input.GetKeyDown(KeyCode.Return))
            {
                OnClickSearchFriend();
            }
        }


        private void OnClickBack()
        {
            Singleton<SceneBase>.Instance.RemoveScene("Friend");
            Singleton<Config>.Instance.SetNotUseKeyCode();
        }

        private void onClickCancelSearch()
        {
            // In list modes a search only hid rows, so showing them again restores the list. In
            // search mode the rows are server results and are discarded.
            if (curMode != FriendIFMode.SEARCH)
            {
                UnHideAllFriend();
            }
            else
            {
                ResetFriendList();
            }

            ClearSearchPanel();
            // The count is taken on a later frame, so rows queued with Destroy are no longer
            // counted as children.
            Invoke(nameof(UpdateFriendNumber), 0f);
        }

        private void OnClickSearch()
        {
            SetMode(FriendIFMode.SEARCH);
            ShowNotify(NOTIFY_MODE.TUTORIAL);
            ResetFriendList();
            Invoke(nameof(UpdateFriendNumber), 0f);
        }

        public void OnClickMyFriend()
        {
            SetMode(FriendIFMode.MY_FRIEND);
            ActiveAllTabBtn(false);
            ResetFriendList();
            // Rows arrive in the callback; the tabs stay disabled until FillFriendList re-enables
            // them.
            API.GetFriendList(res => FillFriendList(res.data));
        }

        public void OnClickSendRequestFriend()
        {
            SetMode(FriendIFMode.RQ_SENDED_LIST);
            ActiveAllTabBtn(false);
            ResetFriendList();
            API.GetFriendRequestList(res => FillFriendList(res.data));
        }

        public void OnClickReceiveRequestFriend()
        {
            SetMode(FriendIFMode.RQ_RECEIVED_LIST);
            ResetFriendList();
            ActiveAllTabBtn(false);
            API.GetFriendReceiveList(res => FillFriendList(res.data));

            ActiveAllTabBtn(false);
        }

        /// <summary>
        /// Guarded by _IsSearching, so repeated clicks or Enter presses are ignored until the
        /// current search ends. FillFriendList, the short-input branch or LocalSearch clears the
        /// flag.
        /// </summary>
        public void OnClickSearchFriend()
        {
            if (_IsSearching)
            {
                return; 
            }
            
            _IsSearching = true;
            if (curMode == FriendIFMode.SEARCH)
            {
                //Search on Server
                ResetFriendList();

                // Server search needs at least 3 characters after trimming. "ab " shows the
                // short-input notice and frees the flag, while "abc" sends the query.
                if (txtSearchChar.text.Trim().Length >= 3)
                {
                    _lastSearchChar = txtSearchChar.text.Trim();
                    API.GetFriendSearchList(txtSearchChar.text.Trim(), res => FillFriendList(res.data));

                    ActiveAllTabBtn(false);
                }
                else
                {
                    ShowNotify(NOTIFY_MODE.SHORT_SEARCH_CHAR);
                    _IsSearching = false;
                }
            }
            else
            {
                //Search on local
                LocalSearch();
            }

            // The cancel button appears for any non-blank input, including input rejected as too
            // short.
            if (!string.IsNullOrEmpty(txtSearchChar.text.Trim()))
            {
                cancelSearchBtn.gameObject.SetActive(true);
            }
        }

        // A row per answer, in the mode its relationship (0 none, 1 sent, 2 received, 3 friend) gives.
        private void FillFriendList(List<FriendData> friDatas)
        {
            foreach (var friData in friDatas)
            {
                FriendUnitSpawer((FriendMode)friData.relationship, friData);
            }

            // Re-enables the tabs disabled when the request started.
            ActiveAllTabBtn(true);
            // Runs while _IsSearching is still true, so an empty server search shows the no-result
            // notice before the flag is cleared.
            UpdateFriendNumber();
            UpdateStatusQuickReceiveBtn();
            _IsSearching = false;
        }

        /// <summary>
        /// Filters the rows already present without any request: each row stays visible only if it
        /// matches the trimmed text. Blank text leaves visibility unchanged.
        /// </summary>
        private void LocalSearch()
        {
            if (txtSearchChar.text.Trim() != string.Empty)
            {
                if (friendList)
                {
                    for (int i = 0; i < friendList.childCount; i++)
                    {
                        FriendUnit unit = friendList.GetChild(i).GetComponent<FriendUnit>();

                        if (unit == null || !unit.IsSearchResult(txtSearchChar.text.Trim()))
                        {
                            unit.gameObject.SetActive(false);
                            continue;
                        }

                        unit.gameObject.SetActive(true);
                    }

                    UpdateFriendNumber();
                }
            }

            // Cleared in every case, including blank input.
            _IsSearching = false;
        }

        private void OnClickSearchTabSwitch()
        {
            Debug.Log("OnClickSearchTabSwitch");
            searchTabBtn.onClick.Invoke();
        }

        //Load list after take action on a FriendUnit
        public void LoadListAfterAction(FriendData friData, FriendActionType friActType)
        {
            // List tabs drop the acted-on row because it no longer belongs there, then undo any
            // filter; SEND_REQUEST has no case here, so that row stays. In search mode rows stay
            // and only switch buttons, and accepting or declining also calls API.RequestCount.
            if (curMode != FriendIFMode.SEARCH)
            {
                switch (friActType)
                {
                    case FriendActionType.ACCEPT:
                        RemoveFriendUnitFromList(friData.userId);
                        break;

                    case FriendActionType.DECLINE:
                        RemoveFriendUnitFromList(friData.userId);
                        break;

                    case FriendActionType.CANCEL_REQUEST:
                        RemoveFriendUnitFromList(friData.userId);
                        break;

                    case FriendActionType.UN_FRIEND:
                        RemoveFriendUnitFromList(friData.userId);
                        break;
                }

                UnHideAllFriend();
                ClearSearchPanel();
            }
            else
            {
                switch (friActType)
                {
                    case FriendActionType.ACCEPT:
                        ChangeModeFriendUnit(friData.userId, FriendMode.FRIEND);
                        API.RequestCount();
                        break;

                    case FriendActionType.DECLINE:
                        ChangeModeFriendUnit(friData.userId, FriendMode.CAN_SEND_RQ);
                        API.RequestCount();
                        break;

                    case FriendActionType.SEND_REQUEST:
                        ChangeModeFriendUnit(friData.userId, FriendMode.CAN_CANCEL_RQ);
                        break;

                    case FriendActionType.CANCEL_REQUEST:
                        ChangeModeFriendUnit(friData.userId, FriendMode.CAN_SEND_RQ);
                        break;

                    case FriendActionType.UN_FRIEND:
                        ChangeModeFriendUnit(friData.userId, FriendMode.CAN_SEND_RQ);
                        break;
                }
            }

            Invoke(nameof(UpdateFriendNumber), 0f);
        }

        /// <summary>
        /// Only rows active in the hierarchy are counted, so rows hidden by a local search are
        /// excluded. With zero rows a notice is chosen: no-result while a search is running, the
        /// switch-to-search prompt in list modes, otherwise the search tutorial.
        /// </summary>
        public void UpdateFriendNumber()
        {
            int number = CountFriendUnitNumber();
            ShowFriendUnitNumber(curMode, number);

            if (number <= 0)
            {
                if (_IsSearching)
                {
                    ShowNotify(NOTIFY_MODE.NOT_SEARCH_RESULT);
                }
                else if (curMode != FriendIFMode.SEARCH)
                {
                    ShowNotify(NOTIFY_MODE.SWITCH_SEARCH_TAB);
                }
                else
                {
                    ShowNotify(NOTIFY_MODE.TUTORIAL);
                }
            }
            else
            {
                ShowNotify(NOTIFY_MODE.HIDE_ALL);
            }
        }

        /// <summary>
        /// Example: 7 visible rows in the friend tab give a label with 7 in green followed by the
        /// white /50 suffix. Search mode uses the /10 suffix, and UNKNOW leaves the text unchanged.
        /// </summary>
        private void ShowFriendUnitNumber(FriendIFMode mode, int number)
        {
            switch (mode)
            {
                case FriendIFMode.MY_FRIEND:
                    txtFriendNumber.text = "Bạn bè: <color=#86DF18>" + number + "</color>" + DefaultFriNumber;
                    break;
                case FriendIFMode.RQ_SENDED_LIST:
                    txtFriendNumber.text = "Yêu cầu: <color=#86DF18>" + number + "</color>" + DefaultFriNumber;
                    break;
                case FriendIFMode.RQ_RECEIVED_LIST:
                    txtFriendNumber.text = "Yêu cầu: <color=#86DF18>" + number + "</color>" + DefaultFriNumber;
                    break;
                case FriendIFMode.SEARCH:
                    txtFriendNumber.text = "Tìm bạn: <color=#86DF18>" + number + "</color>" + DefaultResultNumber;
                    break;
            }
        }


        /// <summary>
        /// activeInHierarchy also requires the container itself to be active, so an inactive list
        /// counts as zero.
        /// </summary>
        private int CountFriendUnitNumber()
        {
            int number = 0;

            if (friendList != null)
            {
                if (friendList.childCount > 0)
                    for (int i = 0; i < friendList.childCount; i++)
                    {
                        if (friendList.GetChild(i).gameObject.activeInHierarchy)
                        {
                            number += 1;
                        }
                    }
            }

            return number;
        }

        /// <summary>
        /// Returns as soon as a row's IsHasGift is true.
        /// </summary>
        private bool HasGiftNotReceive()
        {
            for (int i = 0; i < friendList.childCount; i++)
            {
                if (friendList.GetChild(i).GetComponent<FriendUnit>().IsHasGift())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Starts as UNKNOW, so the first SetMode call always differs from it and applies its
        /// elements.
        /// </summary>
        private FriendIFMode curMode = FriendIFMode.UNKNOW;

        /// <summary>
        /// The search box is cleared on every call. Elements are toggled only when the mode
        /// actually changes, so clicking the current tab again keeps open sub-popups as they are.
        /// </summary>
        private void SetMode(FriendIFMode mode)
        {
            ClearSearchPanel();

            if (curMode != mode)
            {
                curMode = mode;
                ResetMode();
                switch (mode)
                {
                    case FriendIFMode.MY_FRIEND:
                        // Each mode sets its own no-result message before showing its element
                        // group.
                        noResult.SetContent("Người chơi bạn muốn tìm không có trong danh sách bạn bè!");
                        foreach (var item in myFriendModeElements)
                        {
                            if (item)
                                item.SetActive(true);
                        }

                        break;
                    case FriendIFMode.SEARCH:
                        noResult.SetContent("Người bạn muốn tìm không tồn tại, hãy thử lại với tên đúng nhé!");
                        foreach (var item in searchModeElements)
                        {
                            if (item)
                                item.SetActive(true);
                        }

                        break;
                    case FriendIFMode.RQ_SENDED_LIST:
                        noResult.SetContent("Người chơi bạn muốn tìm không có trong danh sách yêu cầu đã gửi");
                        foreach (var item in rqSendListModeElements)
                        {
                            if (item)
                                item.SetActive(true);
                        }

                        break;
                    case FriendIFMode.RQ_RECEIVED_LIST:
                        noResult.SetContent("Người chơi bạn muốn tìm không có trong danh sách yêu cầu kết bạn");
                        foreach (var item in rqRevListModeElements)
                        {
                            if (item)
                                item.SetActive(true);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Hides the sub-popups and every mode's elements, so SetMode can then enable a single
        /// group.
        /// </summary>
        private void ResetMode()
        {
            foreach (var gO in subPopups)
            {
                gO.gameObject.SetActive(false);
            }

            foreach (var item in searchModeElements)
            {
                if (item)
                    item.SetActive(false);
            }

            foreach (var item in myFriendModeElements)
            {
                if (item)
                    item.SetActive(false);
            }

            foreach (var item in rqRevListModeElements)
            {
                if (item)
                    item.SetActive(false);
            }

            foreach (var item in rqSendListModeElements)
            {
                if (item)
                    item.SetActive(false);
            }
        }

        /// <summary>
        /// Clamps the index into the list before reading, upper bound first: with 3 entries, 5
        /// becomes 2 and -1 becomes 0.
        /// </summary>
        public Sprite GetSpriteByIndex(int index)
        {
            if (index >= characterDatas.Count)
            {
                index = characterDatas.Count - 1;
            }

            if (index < 0)
            {
                index = 0;
            }

            if (characterDatas[index].avatar != null)
            {
                return characterDatas[index].avatar;
            }

            return null;
        }

        /// <summary>
        /// Same clamping as GetSpriteByIndex, applied to the model prefab.
        /// </summary>
        public GameObject GetModelByIndex(int index)
        {
            if (index >= characterDatas.Count)
            {
                index = characterDatas.Count - 1;
            }

            if (index < 0)
            {
                index = 0;
            }

            if (characterDatas[index].model != null)
            {
                return characterDatas[index].model;
            }

            return null;
        }

        //Friend Unit Spawer
        public FriendUnit FriendUnitSpawer(FriendMode unitMode, FriendData friData)
        {
            // Returns null without spawning when the container, prefab or data is missing.
            // Otherwise the clone is parented to the container and given its data and mode.
            if (friendList != null && friendUnitExample != null && friData != null)
            {
                var gO = Instantiate(friendUnitExample, friendList);
                gO.SetData(friData, unitMode);
                return gO;
            }

            return null;
        }

        /// <summary>
        /// Destroy takes effect only at the end of the frame, so childCount still includes these
        /// rows until then. That is why the counts after a reset are deferred with Invoke.
        /// </summary>
        private void ResetFriendList()
        {
            UnHideAllFriend();

            if (friendList.childCount > 0)
                for (int i = friendList.childCount - 1; i >= 0; i--)
                {
                    Destroy(friendList.GetChild(i).gameObject);
                }
        }

        /// <summary>
        /// Undoes local-search filtering by activating every row.
        /// </summary>
        public void UnHideAllFriend()
        {
            if (friendList != null && friendList.childCount > 0)
                for (int i = 0; i < friendList.childCount; i++)
                {
                    friendList.GetChild(i).gameObject.SetActive(true);
                }
        }

        /// <summary>
        /// Empties the search text and hides the cancel button; called on each SetMode and after
        /// list-mode actions.
        /// </summary>
        public void ClearSearchPanel()
        {
            if (txtSearchChar)
            {
                txtSearchChar.text = "";
            }

            _lastSearchChar = "";
            cancelSearchBtn?.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows exactly one of the four notice panels, or none for HIDE_ALL, and only when all
        /// four references are set. Afterwards the friend functions panel is shown whenever the
        /// switch-to-search panel is not active.
        /// </summary>
        public void ShowNotify(NOTIFY_MODE mode)
        {
            Debug.Log("ShowNotify = " + mode.ToString());
            if (noResult && SearchFriendSwitch && searchTutorial  && notifyShortSearchChar)
            {
                switch (mode)
                {
                    case NOTIFY_MODE.NOT_SEARCH_RESULT:
                        noResult.gameObject.SetActive(true);
                        SearchFriendSwitch.SetActive(false);
                        searchTutorial.SetActive(false);
                        notifyShortSearchChar.SetActive(false);
                        break;
                    case NOTIFY_MODE.SHORT_SEARCH_CHAR:
                        noResult.gameObject.SetActive(false);
                        SearchFriendSwitch.SetActive(false);
                        searchTutorial.SetActive(false);
                        notifyShortSearchChar.SetActive(true);
                        break;
                    case NOTIFY_MODE.SWITCH_SEARCH_TAB:
                        noResult.gameObject.SetActive(false);
                        SearchFriendSwitch.SetActive(true);
                        searchTutorial.SetActive(false);
                        notifyShortSearchChar.SetActive(false);
                        break;
                    case NOTIFY_MODE.TUTORIAL:
                        noResult.gameObject.SetActive(false);
                        SearchFriendSwitch.SetActive(false);
                        searchTutorial.SetActive(true);
                        notifyShortSearchChar.SetActive(false);
                        break;
                    case NOTIFY_MODE.HIDE_ALL:
                        noResult.gameObject.SetActive(false);
                        SearchFriendSwitch.SetActive(false);
                        searchTutorial.SetActive(false);
                        notifyShortSearchChar.SetActive(false);
                        break;
                }
            }
            //MyFriend Functions
           
            MyFriendFuntions.SetActive(!SearchFriendSwitch.activeInHierarchy);
        }

        /// <summary>
        /// Disabled before each list request and re-enabled by FillFriendList, so tabs cannot be
        /// switched while a list request is pending.
        /// </summary>
        public void ActiveAllTabBtn(bool isYes)
        {
            searchTabBtn.interactable = isYes;
            searchFriendBtn.interactable = isYes;
            myFriendBtn.interactable = isYes;
            friendRqSendListBtn.interactable = isYes;
            friendRqRecvListBtn.interactable = isYes;
        }

        /// <summary>
        /// Socket handler; the payload's Data is parsed as JSON. The friend tab removes the row and
        /// search reverts it to the send-request state. In every mode the chat handler receives the
        /// user name.
        /// </summary>
        public void HandleUnfriendEvent(SocketRequestMessage<UserFriendAction> messageResponse)
        {
            var unFriendDTO = JsonConvert.DeserializeObject<UnFriendDTO>(messageResponse.Data.ToString()!);
            if (curMode == FriendIFMode.MY_FRIEND)
            {
                RemoveFriendUnitFromList(unFriendDTO!.UserId);
            }
            else if (curMode == FriendIFMode.SEARCH)
            {
                ChangeModeFriendUnit(unFriendDTO.UserId, FriendMode.CAN_SEND_RQ);
            }
            
            Chat.ChatHandle.Instance.UnfriendHandle(unFriendDTO!.UserName);
        }

        /// <summary>
        /// Incoming friend request. In the received-requests tab it becomes a new top row in
        /// WAIT_CONFIRM mode. Other modes increment the badge, and search also switches the
        /// matching row.
        /// </summary>
        public void HandleNewfriendRqEvent(SocketRequestMessage<UserFriendAction> messageResponse)
        {
            var newFriendRequestDTO = JsonConvert.DeserializeObject<NewFriendRequestDTO>(messageResponse.Data.ToString()!);
            var friData = new FriendData(newFriendRequestDTO!.UserId,
                newFriendRequestDTO.UserName, newFriendRequestDTO.Level, newFriendRequestDTO.LastSelectedCharacterIndex,
                newFriendRequestDTO.NickName, newFriendRequestDTO.Message, true, true);

            if (curMode == FriendIFMode.RQ_RECEIVED_LIST)
            {
                AddFriendUnitToList(FriendMode.WAIT_CONFIRM, friData);
            }
            else if (curMode == FriendIFMode.SEARCH)
            {
                ChangeModeFriendUnit(newFriendRequestDTO.UserId, FriendMode.WAIT_CONFIRM);
                SetNewRequestNumber(newRequestNumber + 1);
            }
            else
            {
                SetNewRequestNumber(newRequestNumber + 1);
            }
        }

        /// <summary>
        /// Someone accepted a request sent from here. The sent list drops the row, search refreshes
        /// that row's gift button with the new data, and the friend tab adds a FRIEND row at the
        /// top unless one already exists.
        /// </summary>
        public void HandleAcceptAddFriendRqEvent(SocketRequestMessage<UserFriendAction> messageResponse)
        {
            var acceptFriendRequestDTO =
                JsonConvert.DeserializeObject<AcceptFriendRequestDTO>(messageResponse.Data.ToString()!);
            FriendData friData = new FriendData(acceptFriendRequestDTO!.UserId,
                acceptFriendRequestDTO.UserName, acceptFriendRequestDTO.Level, acceptFriendRequestDTO.LastSelectedCharacterIndex,
                acceptFriendRequestDTO.NickName, acceptFriendRequestDTO.Message, true, false, acceptFriendRequestDTO.HasGiftDoNotReceived, acceptFriendRequestDTO.CanSendGift, acceptFriendRequestDTO.UpdatedAt);
            if (curMode == FriendIFMode.RQ_SENDED_LIST)
            {
                RemoveFriendUnitFromList(acceptFriendRequestDTO.UserId);
            }
            else if (curMode == FriendIFMode.SEARCH)
            {
                UpdateGiftBtn(friData);
            }
            else if (curMode == FriendIFMode.MY_FRIEND)
            {
                AddFriendUnitToList(FriendMode.FRIEND, friData);
            }
        }

        /// <summary>
        /// A sent request was declined. The sent list drops the row and search reverts it to the
        /// send-request state; the other modes ignore the event.
        /// </summary>
        public void HandleDeclineAddFriendRqEvent(SocketRequestMessage<UserFriendAction> messageResponse)
        {
            var rejectFriendRequestDTO =
                JsonConvert.DeserializeObject<RejectFriendRequestDTO>(messageResponse.Data.ToString()!);
            if (curMode == FriendIFMode.RQ_SENDED_LIST)
            {
                RemoveFriendUnitFromList(rejectFriendRequestDTO!.UserId);
            }
            else if (curMode == FriendIFMode.SEARCH)
            {
                ChangeModeFriendUnit(rejectFriendRequestDTO!.UserId, FriendMode.CAN_SEND_RQ);
            }
        }

        /// <summary>
        /// A request received here was withdrawn. The received list drops the row; the other modes
        /// call API.RequestCount, and search also reverts the row.
        /// </summary>
        public void HandleCancelAddFriendRqEvent(SocketRequestMessage<UserFriendAction> messageResponse)
        {
            var cancelFriendRequestDTO =
                JsonConvert.DeserializeObject<CancelFriendRequestDTO>(messageResponse.Data.ToString()!);

            if (curMode == FriendIFMode.RQ_RECEIVED_LIST)
            {
                RemoveFriendUnitFromList(cancelFriendRequestDTO!.UserId);
            }
            else if (curMode == FriendIFMode.SEARCH)
            {
                ChangeModeFriendUnit(cancelFriendRequestDTO!.UserId, FriendMode.CAN_SEND_RQ);
                API.RequestCount();
            }
            else
            {
                API.RequestCount();
            }
        }

        /// <summary>
        /// Removes the first row with the given id; an empty id skips the search. DestroyImmediate
        /// takes the row out of the container at once, so the gift-button check below no longer
        /// sees it.
        /// </summary>
        private void RemoveFriendUnitFromList(string uId)
        {
            if (friendList != null)
            {
                if (friendList.childCount > 0 && uId != string.Empty)
                {
                    for (int i = 0; i < friendList.childCount; i++)
                    {
                        var unit = friendList.GetChild(i)
                            .GetComponent<FriendUnit>();
                        if (unit && unit.GetUserId() == uId)
                        {
                            DestroyImmediate(unit.gameObject);
                            Invoke(nameof(UpdateFriendNumber), 0f);
                            break;
                        }
                    }
                }
            }

            Instance.UpdateStatusQuickReceiveBtn();
        }

        /// <summary>
        /// Switches only the first row matching the id; with no match nothing changes.
        /// </summary>
        private void ChangeModeFriendUnit(string uId, FriendMode fMode)
        {
            if (friendList != null)
            {
                if (friendList.childCount > 0 && uId != string.Empty)
                {
                    for (int i = 0; i < friendList.childCount; i++)
                    {
                        var unit = friendList.GetChild(i)
                            .GetComponent<FriendUnit>();
                        if (unit && unit.GetUserId() == uId)
                        {
                            unit.SelectMode(fMode);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes the new data to the first matching row so it can refresh its gift button.
        /// </summary>
        private void UpdateGiftBtn(FriendData friendData)
        {
            if (friendList != null)
            {
                if (friendList.childCount > 0 && friendData.userId != string.Empty)
                {
                    for (int i = 0; i < friendList.childCount; i++)
                    {
                        var unit = friendList.GetChild(i)
                            .GetComponent<FriendUnit>();
                        if (unit && unit.GetUserId() == friendData.userId)
                        {
                            unit.UpdateGiftBtnAfterAcceptInvite(friendData);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns early if the id already has a row, so a repeated event does not duplicate it.
        /// New rows go first, so the latest appear at the top.
        /// </summary>
        private void AddFriendUnitToList(FriendMode friMode, FriendData friendData)
        {
            if (friendList != null)
            {
                if (friendData.userId != string.Empty)
                {
                    //Not duplicate
                    for (int i = 0; i < friendList.childCount; i++)
                    {
                        var unit = friendList.GetChild(i)
                            .GetComponent<FriendUnit>();
                        if (unit && unit.GetUserId() == friendData.userId)
                        {
                            return;
                        }
                    }

                    FriendUnitSpawer(friMode, friendData).transform
                        .SetAsFirstSibling();
                    Invoke(nameof(UpdateFriendNumber), 0f);
                }
            }
            
            UpdateStatusQuickReceiveBtn();
        }

        /// <summary>
        /// The badge's parent is shown only for positive numbers: 0 or less hides it, while the
        /// text is still updated.
        /// </summary>
        public void SetNewRequestNumber(int number)
        {
            if (number > 0)
            {
                txtNewRequestNumber.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                txtNewRequestNumber.transform.parent.gameObject.SetActive(false);
            }

            txtNewRequestNumber.text = number.ToString();
            newRequestNumber = number;
        }
    }
}
