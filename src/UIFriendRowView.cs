/*
 * Renders one row of the friend list and acts on its buttons. SetData stores the FriendData, fills
 * name, level, message and avatar, and derives the gift button state. It then picks which buttons
 * show from the current tab of the UIFriend singleton. Friend-request actions call the API and
 * reload the list through UIFriend whether they succeed or fail. Gift actions load the SendGift or
 * ReceiveGift scene, wait until that scene's manager sets its static Instance, and then hand it
 * this row; success callbacks update the gift button state afterwards.
 */
using AddFriend;
using DG.Tweening;
using DraneTia.APIDataType;
using Brirovel.Common.Enum;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIFriendRowView : MonoBehaviour
{
    // common
    [SerializeField] Transform container;

    [Header("Text")]
    [SerializeField] Text txtName;
    [SerializeField] Text txtDescription;
    [SerializeField] Text txtLevel;
    [SerializeField] Text txtNameOnFindFriend;

    [Header("Image")]
    [SerializeField] Image imgHead;
    [SerializeField] Image imgBody;
    [SerializeField] Image giftBtnImage;

    [Header("Button")]
    [SerializeField] Button btnSendGift;
    [SerializeField] Button btnChat;
    [SerializeField] Button btnUnFriend;
    [SerializeField] Button btnAccept;
    [SerializeField] Button btnReject;
    [SerializeField] Button btnCancelRequest;
    [SerializeField] Button btnSendRequest;
    [SerializeField] Button btnAddFriend;
    [SerializeField] GameObject objAddFriend;
    [SerializeField] GameObject objMsgAddFriend;

    [SerializeField] List<Sprite>  avatarBtnGifts = new();


    FriendData _friendData;
    public FriendData FriendData => _friendData;

    /// <summary>
    /// These keep the last flags given to InitGiftBtn, so a later success handler can change one
    /// flag and reuse the other.
    /// </summary>
    bool _canSendGift;
    bool _hasGiftDoNotReceived;
    GiftBtnStatus _status;

    ConfirmUnFriend _unFriendDialog;

    /// <summary>
    /// Listeners are added once here, and the add-friend and send-request buttons both send a
    /// friend request.
    /// </summary>
    void Start()
    {
        btnAddFriend.onClick.AddListener(OnClickSendRequest);
        btnSendRequest.onClick.AddListener(OnClickSendRequest);
        btnCancelRequest.onClick.AddListener(OnClickCancelRequest);
        btnAccept.onClick.AddListener(OnClickAccept);
        btnUnFriend.onClick.AddListener(OnClickUnFriend);
        btnReject.onClick.AddListener(OnClickReject);
        btnChat.onClick.AddListener(OnClickChat);
        btnSendGift.onClick.AddListener(GiftBtnHandle);
    }

    public void SetData(FriendData data)
    {
        // A null entry hides the row and keeps whatever FriendData it held before.
        if (data == null) 
        {
            container.gameObject.SetActive(false);
            return;
        }

        _friendData = data;
        container.gameObject.SetActive(true);
        txtName.text = data.userName.ToUpper();
        txtNameOnFindFriend.text = data.userName;
        txtDescription.text = data.sentRequestAddFriendMessage;
        txtLevel.text = data.level.ToString();

        SetAvatar(data.fittings.HEAD, data.fittings.UPPER_BODY);
        InitGiftBtn(data.canSendGift, data.hasGiftDoNotReceived);
        SetupButtons(data);
    }

    void SetupButtons(FriendData friendData)
    {
        // Every tab first hides all action buttons and then shows only its own group. The Find tab
        // does not call ShowAllText; instead it picks a group from the relationship value.
        switch (UIFriend.Instance.Tab)
        {
            case FriendTab.MyFriend:
                HideAllBtn();
                HideObjFindFriend();
                HideMessageAddfr();
                ShowAllText();
                ShowGroupBtnMyFriend();
                break;

            case FriendTab.MyRequest:
                HideAllBtn();
                HideObjFindFriend();
                HideMessageAddfr();
                ShowAllText();
                ShowGroupBtnMyRequest();
                break;

            case FriendTab.MyReceive:
                HideAllBtn();
                HideObjFindFriend();
                // The request message area only appears on received requests that carry a
                // non-empty message.
                if(!string.IsNullOrEmpty(friendData.sentRequestAddFriendMessage))
                {
                    ShowMessageAddfr();
                }
                ShowAllText();
                ShowGroupBtnMyReceive();
                break;

            case FriendTab.Find:
                HideObjFindFriend();
                HideMessageAddfr();
                HideAllBtn();
                ShowSearchResult(friendData);
                break;

            default:
                break;
        }
    }

    void GiftBtnHandle() 
    {
        // RECEIVEDSENT has no case, so a click in that state does nothing; InitGiftBtn also makes
        // the button non-interactable then.
        switch (_status)
        {
            case GiftBtnStatus.NOTRECEIVED:
                HandleReceiveGiftFromAFriend();
                break;

            case GiftBtnStatus.RECEIVEDNOTSENT:
                HandleSendGiftToAFriend();
                break;
        }
    }

    void HandleReceiveGiftFromAFriend()
    {
        // Both outcomes reload the friend list through UIFriend.
        API.ReceiveGift
        (
            sender: this,
            onDone: () => UIFriend.Instance.ReloadData(),
            onFail: () => UIFriend.Instance.ReloadData()
        );
    }

    async void HandleSendGiftToAFriend() 
    {
        LoadingManager.Instance.Show();
        // LoadingManager is shown here and hidden again in SendGiftManager.Awake once the loaded
        // scene starts.
        SceneBase.Instance.LoadScene("SendGift");

        // This checks every 100 ms until the new manager's Awake has set Instance. Unity's object
        // bool check also treats a destroyed earlier instance as missing, and the wait has no
        // limit.
        while (!SendGiftManager.Instance)
        {
            await Task.Delay(100);
        }

        var fittings = _friendData.fittings;
        var head = fittings?.HEAD;
        var upperBody = fittings?.UPPER_BODY;
        // The avatar is only refreshed when fittings exist, using the head and body ids read
        // through the null-conditional operators above.
        if(_friendData.fittings != null)
        {
            SetAvatar(head, upperBody);
        }
       
        // SetReceiverRow must run before ShowPopupSendSingle and before any send, because
        // HandleSendGift reads the row data it stores.
        SendGiftManager.Instance.SetReceiverRow(this);
        SendGiftManager.Instance.ShowPopupSendSingle();
    }

    void SetAvatar(string idHead, string idUpperBody) 
    {
        imgHead.sprite = Config.Instance.GetImageAvatarHead(idHead);
        imgBody.sprite = Config.Instance.GetImageAvatarUppberBody(idUpperBody);
    }

    public void HandleSendGiftToAFriendSuccess()
    {
        // This keeps the unreceived-gift flag and clears sending. For example, with a gift still
        // waiting the state becomes NOTRECEIVED; otherwise it becomes RECEIVEDSENT.
        InitGiftBtn(canSendGift: false, hasGiftDoNotReceived: _hasGiftDoNotReceived);
        SendGiftManager.Instance.CloseAll();
    }

    public void InitGiftBtn(bool canSendGift, bool hasGiftDoNotReceived)
    {
        _canSendGift = canSendGift;
        _hasGiftDoNotReceived = hasGiftDoNotReceived;
        btnSendGift.gameObject.SetActive(true);

        // Set status
        if (hasGiftDoNotReceived) 
        {
            _status = GiftBtnStatus.NOTRECEIVED;
        }
        else if (canSendGift)
        {
            _status = GiftBtnStatus.RECEIVEDNOTSENT;
        }
        // received && sent
        else
        {
            _status = GiftBtnStatus.RECEIVEDSENT; 
        }

        // Update UI
        giftBtnImage.sprite = avatarBtnGifts[(int)_status];
        // The sprite above is picked by the status's integer value, so avatarBtnGifts must hold
        // one sprite per GiftBtnStatus in enum order. Only RECEIVEDSENT disables the button.
        btnSendGift.interactable = _status != GiftBtnStatus.RECEIVEDSENT; 
    }

    async public void HandleReceivedGiftFromAFriendSuccess(List<ReceiveGiftResponseDTO> giftReceives)
    {
        // This refreshes user info without equipment, then clears the unreceived flag while
        // keeping the send flag, which gives RECEIVEDNOTSENT or RECEIVEDSENT.
        API.GetAndUpdateUserInfo(isGetEquipment: false);
        InitGiftBtn(canSendGift: _canSendGift, hasGiftDoNotReceived: false);

        LoadingManager.Instance.Show();
        SceneBase.Instance.LoadScene("ReceiveGift");

        while(!ReceiveGiftPopupManager.Instance)
        {
            await Task.Delay(100);
        }

        // Each response re-initialises and re-shows the same single-gift popup, so with several
        // entries the last one's values are what stays on screen.
        foreach(var item in giftReceives)
        {
            ReceiveGiftPopupManager.Instance.InitPopupReceiveFromAFriend(item);
        }
    }

    #region Setup btn group
    void ShowGroupBtnMyFriend()
    {
        btnSendGift.gameObject.SetActive(true);
        btnChat.gameObject.SetActive(true);
        btnUnFriend.gameObject.SetActive(true);
    }

    void ShowGroupBtnMyReceive()
    {
        btnAccept.gameObject.SetActive(true);
        btnReject.gameObject.SetActive(true);
    }

    void ShowGroupBtnMyRequest()
    {
        btnSendRequest.gameObject.SetActive(true);
        btnCancelRequest.gameObject.SetActive(true);
    }

    void ShowSearchResult(FriendData friendData)
    {
        // "relationship" : 0|1|2|3, // none, request sent, request received, friend
        switch (friendData.relationship)
        {
            // Relationship 0 shows the add-friend object instead of a button group, and values
            // outside 0 to 3 leave every button hidden.
            case 0:
                objAddFriend.SetActive(true);
                break;

            case 1:
                ShowGroupBtnMyRequest();
                break;

            case 2:
                ShowGroupBtnMyReceive();
                break;

            case 3:
                ShowGroupBtnMyFriend();
                break;

            default:
                break;
        }
    }
    #endregion

    #region Show Hide Obj
    void HideObjFindFriend()
    {
        objAddFriend.SetActive(false);
    }

    void HideMessageAddfr()
    {
        objMsgAddFriend.SetActive(false);
    }

    void ShowMessageAddfr()
    {
        objMsgAddFriend.SetActive(true);
    }

    /// <summary>
    /// This does not touch objAddFriend or the message object, which have their own hide methods.
    /// </summary>
    void HideAllBtn()
    {
        btnSendGift.gameObject.SetActive(false);
        btnChat.gameObject.SetActive(false);
        btnUnFriend.gameObject.SetActive(false);
        btnAccept.gameObject.SetActive(false);
        btnReject.gameObject.SetActive(false);
        btnCancelRequest.gameObject.SetActive(false);
        btnSendRequest.gameObject.SetActive(false);
    }

    void ShowAllText()
    {
        txtDescription.gameObject.SetActive(true);
        txtName.gameObject.SetActive(true);
    }
    #endregion

    #region Action for Btn
    void OnClickChat() 
    {
        LoadingManager.Instance.Show();

        // The friend is handed to the Chat scene through the ChatData singleton, set before the
        // Friend scene is removed and Chat is loaded.
        Chat.ChatData.Instance.IsOpenFromFriend = true;
        Chat.ChatData.Instance.PrivateFriendData = this._friendData;
        SceneBase.Instance.RemoveScene("Friend");
        SceneBase.Instance.LoadScene("Chat");
    }
    void OnClickUnFriend()
    {
        // The friend is stored on UIFriend before the confirmation popup opens.
        UIFriend.Instance.SetCurrentFriendData(this._friendData);
        UIFriend.Instance.ShowPopupUnFriend(this._friendData);
    }

    void OnClickAccept()
    {
        API.AcceptFriend
        (
            _friendData, 
            onDone: () => UIFriend.Instance.ReloadData(),
            onFail: () => UIFriend.Instance.ReloadData()
        );
    }

    void OnClickReject()
    {
        API.DeleteFriendRequest
        (
            _friendData, 
            onDone: () => UIFriend.Instance.ReloadData(),
            onFail: () => UIFriend.Instance.ReloadData()
        );
    }

    void OnClickCancelRequest()
    {
        API.CancelFriendRequest
        (
            _friendData, 
            onDone: () => UIFriend.Instance.ReloadData(),
            onFail: () => UIFriend.Instance.ReloadData()
        );
    }

    void OnClickSendRequest()
    {
        // Sending is delegated to UIFriend with this row's data.
        UIFriend.Instance.SendAddFriendRequest(friendData: _friendData);
    }
    #endregion
}
