/*
 * Runs the friend screen. Four tabs (friends, received requests, sent requests and find) each
 * fetch a list through API callbacks. Each then toggles popups, bulk-action buttons and the count
 * header, and fills an EnhancedScroller through the IEnhancedScrollerDelegate methods. _tab
 * records the shown tab so ReloadData can repeat that tab's load after each server action. The
 * unfriend and add-friend popups act on _currentFriendData. The static Instance, set in Awake,
 * lets other components call in.
 */
using System.Collections.Generic;
using DraneTia.APIDataType;
using EnhancedUI.EnhancedScroller;
using Brirovel.Common.Enum;
using Brirovel.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using DataPlayer = DraneTia.DataPlayer;
using TMPro;
using System.Threading.Tasks;
using Brirovel.Common;
using System;

public class UIFriend : MonoBehaviour, IEnhancedScrollerDelegate
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one other objects reach.
    /// </summary>
    public static UIFriend Instance;

    [SerializeField] GameObject friendNumber, friendSearch, objSearch, popupListNull, popupNoResult, popupConfirmDelete, popupAddFriendMessage, objShortSearch;
    [SerializeField] GameObject objBtnReturn, objBottom;

    [Header("Buttons on popups")]
    [Space(10)]
    [SerializeField] Button btnPopupFindFriend;

    [SerializeField] TMP_Text txtPopupUnFriendTittle;
    [SerializeField] Button btnPopupConfirmUnFriend, btnPopupCancelUnFriend;

    [SerializeField] TMP_Text txtPopupAddFriendTittle;
    [SerializeField] InputField ipfAddFriendMess;
    [SerializeField] Button btnPopupConfirmAddFriend, btnPopupCancelAddFriend;

    [SerializeField] Button btnPopupNoResultFindFriend;

    [Header("Properties")]
    [Space(10)]
    [SerializeField] UIFriendTabButton btnMyFriend;
    [SerializeField] UIFriendTabButton btnFriendRequest;
    [SerializeField] UIFriendTabButton btnSendRequest;
    [SerializeField] UIFriendTabButton btnAddFriend;
    [SerializeField] Button btnBack, btnSearch, btnCancelSearch, btnRemoveMissFriend, btnQuickSendGift, btnQuickReceiveGift;
    [SerializeField] Button btnRejectAll, btnAcceptAll, btnCancelAll;
    [SerializeField] Button btnReturn;

    [SerializeField] Text txtFriendNumber, txtResultSearch;
    [SerializeField] EnhancedScroller scroller;
    [SerializeField] EnhancedScrollerCellView cellPrefab;
    [SerializeField] InputField ipfSearch;
    [SerializeField] RectTransform rectPopupAddFriendMessage;

    bool _isFindEmpty = false;

    /// <summary>
    /// These are the rows the scroller reads for its cell count and contents. LoadDataToScroll
    /// replaces them, and the find tab clears them.
    /// </summary>
    private EnhancedUI.SmallList<FriendData> _data = new EnhancedUI.SmallList<FriendData>();
    /// <summary>
    /// UpdateNumberText wraps the count between these. Each tab sets them before any count is
    /// shown.
    /// </summary>
    private string _preFix = "";
    private string _subFix = "";
    private string _txtResultSearch = "Kết quả tìm kiếm (";
    private string _txtResultSearchEnd = " bạn)";

    /// <summary>
    /// Holds the last list fetched for the friend or request tabs; search results never go here.
    /// The bulk actions and SetCurrentFriendData read it.
    /// </summary>
    List<FriendData> _friendDatas = new List<FriendData>();

    private FriendTab _tab;
    private FriendData _currentFriendData;

    public FriendTab Tab { get { return _tab; } }

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The delegate must be set before the first scroller.ReloadData, which OnClickMyFriend at
        // the end of Start triggers.
        scroller.Delegate = this;
        Singleton<LoadingManager>.Instance.Hide();

        btnAddFriend.Button.onClick.AddListener(OnClickFindNewFriend);
        btnSearch.onClick.AddListener(OnClickSearch);
        btnCancelSearch.onClick.AddListener(OnClickCancelSearch);
        btnFriendRequest.Button.onClick.AddListener(OnClickFriendRequest);
        btnMyFriend.Button.onClick.AddListener(OnClickMyFriend);
        btnSendRequest.Button.onClick.AddListener(OnClickSendRequest);

        btnQuickReceiveGift.onClick.AddListener(OnClickQuickReceiveGift);
        btnRejectAll.onClick.AddListener(OnClickRejectAll);
        btnAcceptAll.onClick.AddListener(OnClickAcceptAll);
        btnCancelAll.onClick.AddListener(OnClickCancelAll);
        btnBack.onClick.AddListener(OnClickBack);
        btnReturn.onClick.AddListener(OnReturnToSearch);

        ipfSearch.onValueChanged.AddListener(OnEditSearch);

        HideAllPopups();

        // Bulk buttons start disabled; the tab loaders enable them only once rows exist.
        SetInteractable();

        btnPopupFindFriend.onClick.AddListener(OnClickFindFriend);
        btnPopupConfirmUnFriend.onClick.AddListener(OnClickConfirmUnFriend);
        btnPopupCancelUnFriend.onClick.AddListener(OnClickCancelUnFriend);
        btnPopupConfirmAddFriend.onClick.AddListener(OnClickConfirmAddFriend);
        btnPopupCancelAddFriend.onClick.AddListener(OnClickCancelAddFriend);
        btnPopupNoResultFindFriend.onClick.AddListener(OnClickReFindFriend);

        OnClickMyFriend();
    }

    void UpdateNumberText(int number)
    {
        // For example, on the friends tab with 12 friends, this is the label, then 12 in the
        // highlight colour, then /50 in white.
        txtFriendNumber.text = _preFix + number.ToString() + "</color>" + _subFix;
    }

    void UpdateResultSearch(int number)
    {
        txtResultSearch.text = _txtResultSearch + number.ToString() + _txtResultSearchEnd;
    }

    void HideAllPopups()
    {
        objSearch.SetActive(false);
        objShortSearch.SetActive(false);
        objBtnReturn.SetActive(false);
        popupListNull.SetActive(false);
        popupNoResult.SetActive(false);
        popupConfirmDelete.SetActive(false);
        popupAddFriendMessage.SetActive(false);
    }

    void SetInteractable()
    {
        btnRemoveMissFriend.interactable = false;
        btnQuickSendGift.interactable = false;
        btnQuickReceiveGift.interactable = false;
        btnRejectAll.interactable = false;
        btnAcceptAll.interactable = false;
        btnCancelAll.interactable = false;
    }

    void OnClickFindFriend()
    {
        OnClickFindNewFriend();
    }

    void OnClickConfirmUnFriend()
    {
        // Both the success and failure callbacks reload the current tab, so the list follows the
        // server either way. The popup closes at once, before any reply arrives.
        if (_currentFriendData != null)
        {
            API.UnFriend(_currentFriendData, () =>
            {
                ReloadData();
            }, () =>
            {
                ReloadData();
            });
            popupConfirmDelete.SetActive(false);
        }
    }
    void OnClickCancelUnFriend()
    {
        popupConfirmDelete.SetActive(false);
        ReloadData();
    }

    void OnClickConfirmAddFriend()
    {
        // The message text is read here, before the input is cleared two lines below.
        API.SendFriendRequest(_currentFriendData, ipfAddFriendMess.text, () => {
            ShowScroller();
            ReloadData();
        }, () =>
        {
            ReloadData();
        });
        ipfAddFriendMess.text = string.Empty;
        popupAddFriendMessage.SetActive(false);
    }
    void OnClickCancelAddFriend()
    {
        ipfAddFriendMess.text = string.Empty;
        popupAddFriendMessage.SetActive(false);
        ShowScroller();
    }

    void OnClickReFindFriend()
    {
        HideScroller();
        OnClickFindNewFriend();
    }

    /// <summary>
    /// The empty-list state hides the scroller, the bulk buttons, the count and the search panel,
    /// and zeroes the result count.
    /// </summary>
    public void ShowPopupListNull()
    {
        this.HideAllPopups();
        this.HideScroller();
        this.HideAllBtn();
        this.HideFriendNumber();
        this.UpdateResultSearch(0);
        this.popupListNull.SetActive(true);
        this.friendSearch.SetActive(false);
    }

    /// <summary>
    /// Like the empty state, but it also shows the return button that leads back to search.
    /// </summary>
    public void ShowPopupNoResult()
    {
        this.HideAllPopups();
        this.HideAllBtn();
        this.UpdateResultSearch(0);
        this.popupNoResult.SetActive(true);
        this.objBtnReturn.SetActive(true);
        this.HideFriendNumber();
        this.HideScroller();
    }

    public void ShowPopupNotifyShortSearch()
    {
        this.HideAllPopups();
        this.objSearch.SetActive(true);
        this.objShortSearch.SetActive(true);
        this.HideFriendNumber();
        this.HideScroller();
    }

    /// <summary>
    /// This does not set _currentFriendData. The confirm button uses whatever SetCurrentFriendData
    /// or SendAddFriendRequest stored last.
    /// </summary>
    public void ShowPopupUnFriend(FriendData friendData)
    {
        this.HideAllPopups();
        txtPopupUnFriendTittle.text = string.Format("Bạn có muốn xóa {0} khỏi danh sách bạn bè?", "<b><color=#002FD9>" + friendData.userName + "</color></b>");
        this.popupConfirmDelete.SetActive(true);
        this.HideScroller();

        
    }

    public void SendAddFriendRequest(FriendData friendData)
    {
        this.HideAllPopups();
        this.popupAddFriendMessage.SetActive(true);
        this.HideScroller();
        txtPopupAddFriendTittle.text = string.Format("Bạn có muốn gửi yêu cầu kết bạn với </color>{0}?", "<b><color=#002FD9>" + friendData.userName + "</color></b>");
        this._currentFriendData = friendData;
        // Forces the layout to rebuild now so the popup sizes to the new title in the same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectPopupAddFriendMessage);
    }

    public void ReloadData()
    {
        // Other tab values do nothing.
        switch (_tab)
        {
            case FriendTab.MyFriend:
                OnClickMyFriend();
                break;
            case FriendTab.MyReceive:
                OnClickFriendRequest();
                break;
            case FriendTab.MyRequest:
                OnClickSendRequest();
                break;
            case FriendTab.Find:
                OnClickSearch();
                break;
            default:
                break;
        }
    }
    void LoadDataToScroll(List<FriendData> datas)
    {
        // Builds new FriendData objects field by field rather than storing the source entries.
        _data = new EnhancedUI.SmallList<FriendData>();

        for (int i = 0; i < datas.Count; i++)
        {
            _data.Add(new FriendData()
            {
                userName = datas[i].userName,
                userId = datas[i].userId,
                relationship = datas[i].relationship,
                nickName = datas[i].nickName,
                sentRequestAddFriendMessage = datas[i].sentRequestAddFriendMessage,
                level = datas[i].level,
                canSendGift = datas[i].canSendGift,
                isNewFriend = datas[i].isNewFriend,
                isNewRequest = datas[i].isNewRequest,
                UpdatedAt = datas[i].UpdatedAt,
                lastSelectedCharacterIndex = datas[i].lastSelectedCharacterIndex,
                fittings = datas[i].fittings,
                hasGiftDoNotReceived = datas[i].hasGiftDoNotReceived
            });

            // Any row with an unreceived gift enables quick-receive. OnClickMyFriend turns it off
            // before fetching, so the state follows the latest list.
            if (datas[i].hasGiftDoNotReceived)
            {
                btnQuickReceiveGift.interactable = true;
            }
        }

        UpdateNumberText(_data.Count);
        UpdateResultSearch(_data.Count);
        // This makes the scroller ask GetNumberOfCells and GetCellView again.
        scroller.ReloadData();
    }

    void DeActiveTabButtons(UIFriendTabButton btn)
    {
        this.HideAllPopups();

        // HideAllPopups has just hidden objSearch, so the find tab turns the search panels back
        // on.
        if (btn == btnAddFriend)
        {
            objSearch.SetActive(true);
            friendSearch.SetActive(true);
        }

        // All four tabs are deselected before the chosen one is selected, leaving exactly one
        // highlighted.
        btnMyFriend.OnDeselected();
        btnFriendRequest.OnDeselected();
        btnAddFriend.OnDeselected();
        btnSendRequest.OnDeselected();

        btn.OnSelected();
    }

    public void SetCurrentFriendData(FriendData data)
    {
        // Matches by userId over _friendDatas, and the last match wins. If nothing matches, the
        // previous selection stays.
        foreach(var friendData in _friendDatas)
        {
            if(friendData.userId == data.userId) {
                _currentFriendData = friendData;
            }
        }
    }

    public void HideAllBtn()
    {
        btnRemoveMissFriend.gameObject.SetActive(false);
        btnQuickSendGift.gameObject.SetActive(false);
        btnQuickReceiveGift.gameObject.SetActive(false);
        btnRejectAll.gameObject.SetActive(false);
        btnAcceptAll.gameObject.SetActive(false);
        btnCancelAll.gameObject.SetActive(false);
    }

    public void ShowBtnMyFriend()
    {
        btnRemoveMissFriend.gameObject.SetActive(true);
        btnQuickSendGift.gameObject.SetActive(true);
        btnQuickReceiveGift.gameObject.SetActive(true);
    }

    public void ShowBtnFriendRequest()
    {
        this.btnRejectAll.gameObject.SetActive(true);
        this.btnAcceptAll.gameObject.SetActive(true);

        // The buttons are always shown but are made interactable only when rows were loaded.
        if(_data.Count > 0)
        {
            this.btnRejectAll.interactable = true;
            this.btnAcceptAll.interactable = true;
        }
    }

    void OnEditSearch(string s)
    {
        if (!string.IsNullOrEmpty(s))
            btnCancelSearch.gameObject.SetActive(true);
        else
            btnCancelSearch.gameObject.SetActive(false);
    }

    void OnClickBack()
    {
        // Closes this screen by removing the scene named "Friend".
        Singleton<SceneBase>.Instance.RemoveScene("Friend");
    }

    void OnClickMyFriend()
    {
        _preFix = "Bạn bè: <color=#86DF18>";
        _subFix = "<color=white>/50</color>";
        _tab = FriendTab.MyFriend;

        DeActiveTabButtons(btnMyFriend);
        btnQuickReceiveGift.interactable = false;

        API.GetFriendList((DataAPIList<FriendData> res) =>
        {
            _friendDatas.Clear();
            _friendDatas = res.data;

            if (_friendDatas.Count == 0)
            {
                // An empty friend list still shows the header, with a count of 0.
                ShowPopupListNull();
                UpdateNumberText(0);
                ShowFriendNumber();
            }
            else
            {

                this.HideAllPopups();
                this.HideAllBtn();
                this.ShowBtnMyFriend();
                this.ShowFriendNumber();
                this.ShowScroller();

                LoadDataToScroll(_friendDatas);
            }
        });
    }

    void OnClickFriendRequest()
    {
        _preFix = "Lời mời: <color=#86DF18>";
        _subFix = "<color=white>/50</color>";
        _tab = FriendTab.MyReceive;

        DeActiveTabButtons(btnFriendRequest);
        API.GetFriendReceiveList((DataAPIList<FriendData> res) =>
        {
            _friendDatas.Clear();
            _friendDatas = res.data;

            if (_friendDatas.Count == 0)
            {
                ShowPopupListNull();
            }
            else
            {

                this.HideAllPopups();
                this.HideAllBtn();

                LoadDataToScroll(_friendDatas);
                // This runs after LoadDataToScroll so that _data.Count reflects the new rows.
                this.ShowBtnFriendRequest();
                this.ShowFriendNumber();
                this.ShowScroller();
            }
        });
    }
    void OnClickSendRequest()
    {
        _preFix = "Đã gửi: <color=#86DF18>";
        _subFix = "<color=white>/50</color>";
        _tab = FriendTab.MyRequest;
        
        DeActiveTabButtons(btnSendRequest);
        API.GetFriendRequestList((DataAPIList<FriendData> res) =>
        {
            _friendDatas.Clear();
            _friendDatas = res.data;

            if (_friendDatas.Count == 0)
            {
                ShowPopupListNull();
            }
            else
            {

                this.HideAllPopups();
                this.HideAllBtn();
                this.ShowFriendNumber();
                this.ShowScroller();
                btnCancelAll.gameObject.SetActive(true);
                LoadDataToScroll(_friendDatas);

                // Cancel-all becomes interactable only when the sent list has rows.
                if (_data.Count > 0)
                    btnCancelAll.interactable = true;
            }
        });
    }
    void OnClickFindNewFriend()
    {
        DeActiveTabButtons(btnAddFriend);
        // Empties the scroller right away. No API call is made until the user searches.
        _data.Clear();
        scroller.ReloadData();

        _preFix = "Tìm bạn: <color=#86DF18>";
        _subFix = "<color=white>/10</color>";
        _tab = FriendTab.Find;

        UpdateNumberText(0);
        ipfSearch.text = string.Empty;
        friendSearch.SetActive(true);

        HideFriendNumber();
        HideAllBtn();
    }
    void OnClickSearch()
    {
        // Only the find tab enforces the 3-character minimum; "ab", for example, shows the
        // short-search notice. ReloadData on the find tab comes through here and reuses the
        // current input text.
        if (_tab == FriendTab.Find && ipfSearch.text.Length < 3)
        {
            ShowPopupNotifyShortSearch();
            return;
        }

        _preFix = "Tìm bạn: <color=#86DF18>";
        _subFix = "<color=white>/10</color>";


        API.GetFriendSearchList(ipfSearch.text, (DataAPIList<FriendData> res) =>
        {
            // Results go only to the scroller. _friendDatas keeps the previous tab's list.
            var friendDatas = res.data;

            if (friendDatas.Count == 0)
            {
                ShowPopupNoResult();
            }
            else
            {
                this.HideAllPopups();
                this.objBtnReturn.SetActive(true);
                this.ShowScroller();
                LoadDataToScroll(friendDatas);
            }
        });
    }
    void OnClickCancelSearch()
    {
        btnCancelSearch.gameObject.SetActive(false);
        ipfSearch.text = "";
        HideFriendNumber();
    }
    void OnClickRejectAll()
    {
        for (int i = 0; i < _friendDatas.Count; i++)
        {
            // Copying i gives each closure its own value, because lambdas inside a for loop
            // capture the one shared loop variable. A request goes out for every entry at once,
            // and the reload runs from the success callback of the final index, compared against
            // _friendDatas.Count at callback time. Failure callbacks do nothing.
            int index = i;
            API.DeleteFriendRequest(_friendDatas[i], () => {
                if (index == _friendDatas.Count - 1)
                {
                    ReloadData();
                }
            }, () => {

            });
        }
    }
    void OnClickAcceptAll()
    {
        for (int i = 0; i < _friendDatas.Count; i++)
        {
            // Same pattern as reject-all: the reload is tied to the success callback of the last
            // index.
            int index = i;
            API.AcceptFriend(_friendDatas[i], () => {
                if (index == _friendDatas.Count - 1)
                {
                    ReloadData();
                }
            }, () => {

            });
        }
    }
    void OnClickCancelAll()
    {
        for (int i = 0; i < _friendDatas.Count; i++)
        {
            // Same pattern again, this time for withdrawing sent requests.
            int index = i;
            API.CancelFriendRequest(_friendDatas[i], () => {
                if (index == _friendDatas.Count - 1)
                {
                    ReloadData();
                }
            }, () => {

            });
        }
    }
    void OnReturnToSearch()
    {
        this.popupNoResult.SetActive(false);
        this.objBtnReturn.SetActive(false);
        this.objSearch.SetActive(true);
        // Hides the no-result state and brings back the search panel without clearing the input.
        this.HideScroller();
    }

    async void OnClickQuickReceiveGift()
    {
        Singleton<LoadingManager>.Instance.Show();
        Singleton<SceneBase>.Instance.LoadScene("ReceiveGift", LoadSceneMode.Additive);
        // The additive scene finishes loading later, so this polls every 100 ms until the popup
        // manager's Instance exists. Unity's object truthiness treats a missing object as false.
        while (!ReceiveGiftPopupManager.Instance)
        {
            await Task.Delay(100);
        }

        // On success the friend tab is refetched, which also refreshes the quick-receive button.
        API.ReceiveGifts(() =>
        {
            OnClickMyFriend();
        });
    }

    public void HandleQuickReceiveSuccess()
    {
        // Lets other components refresh the friend tab after they receive gifts.
        OnClickMyFriend();
    }

    void HideFriendNumber()
    {
        friendNumber.SetActive(false);
    }

    void ShowFriendNumber()
    {
        friendNumber.SetActive(true);
    }

    void ShowScroller()
    {
        scroller.gameObject.SetActive(true);
    }

    void HideScroller()
    {
        scroller.gameObject.SetActive(false);
    }

    #region EnhancedScroller Handlers
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row uses the same fixed height of 122.
        return 122f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        UIFriendCellView cellView = scroller.GetCellView(cellPrefab) as UIFriendCellView;
        // Names the cell after its data index so rows can be told apart in the hierarchy.
        cellView.name = "Friend " + dataIndex.ToString();
        cellView.SetData(_data[dataIndex]);
        return cellView;
    }
    #endregion
}
