/*
 * One row in the friend list. SetData wires the buttons, shows one of four GameObject groups for
 * the row's FriendMode and fills in the text. Friend actions call an API method and, in the
 * callback, pass the friend and a FriendActionType to AddFriendMainHandle.LoadListAfterAction to
 * refresh the lists. Destructive actions go first through a ConfirmUnFriend dialog shared by all
 * rows, which is reconfigured on each click. The gift button has three states set by InitGiftBtn,
 * and they decide whether a click receives a gift, opens the send flow or does nothing.
 */
using System.Linq;
using UnityEngine;
using System;
using System.Collections.Generic;
using DraneTia;
using DraneTia.APIDataType;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using _1.Game.Scripts.DTO;
using _1.Game.Scripts.MiniGame.MathBattleGame;
using Brirovel.ClientSocket;

namespace AddFriend
{
    public class FriendUnit : MonoBehaviour
    {
        /// <summary>
        /// Each list holds the objects shown for one FriendMode. ResetMode hides every group and
        /// SelectMode then shows one.
        /// </summary>
        [SerializeField] List<GameObject> sendRqModes = new List<GameObject>();
        [SerializeField] List<GameObject> cancelRqModes = new List<GameObject>();
        [SerializeField] List<GameObject> waitConfirmRqModes = new List<GameObject>();
        [SerializeField] List<GameObject> friendModes = new List<GameObject>();
        /// <summary>
        /// Indexed by (int)GiftBtnStatus in InitGiftBtn, so the sprite order must match the enum
        /// order.
        /// </summary>
        [SerializeField] List<Sprite> avatarBtnGifts = new List<Sprite>();
        [SerializeField] Button acceptBtn;
        [SerializeField] Button rejectBtn;
        [SerializeField] Button sendRqtBtn;
        [SerializeField] Button cancelRqBtn;
        [SerializeField] Button unFriendBtn;
        [SerializeField] Button chatBtn;
        [SerializeField] Button inforBtn;
        [SerializeField] Button giftBtn;
        [SerializeField] Image giftBtnImage;
        [SerializeField] Sprite offlineIcon;
        [SerializeField] Sprite onlineIcon;
        [SerializeField] Image backGround;
        [SerializeField] Image icon;

        FriendData friendData;
        /// <summary>
        /// Cached by InitGiftBtn so that the success handlers can change one gift flag and keep the
        /// other.
        /// </summary>
        private bool _canSendGift;
        private bool _hasGiftDoNotReceived;
        private GiftBtnStatus _status;
        private ConfirmUnFriend _unFriendDialog;
        /// <summary>
        /// Called on every SetData. AddListener appends rather than replaces. giftBtn has no null
        /// check and must be assigned.
        /// </summary>
        private void SetHandleForButton() {
            this.sendRqtBtn?.onClick.AddListener(this.SendRq);
            this.cancelRqBtn?.onClick.AddListener(this.CancelRqClick);
            this.acceptBtn?.onClick.AddListener(this.Accept);
            this.rejectBtn?.onClick.AddListener(this.Reject);
            this.unFriendBtn?.onClick.AddListener(this.UnFriendClick);
            this.chatBtn?.onClick.AddListener(this.OpenChatUI);
            this.inforBtn?.onClick.AddListener(this.ShowFriendInfor);
            this.giftBtn.onClick.AddListener(this.GiftBtnHandle);
        }

        /// <summary>
        /// Needs AddFriendMainHandle.Instance to exist before this row awakes.
        /// </summary>
        void Awake() {
            _unFriendDialog = AddFriendMainHandle.Instance.GetConfirmUnFriend();
        }
        /// <summary>
        /// RECEIVEDSENT has no case, and InitGiftBtn also makes the button non-interactable in that
        /// state.
        /// </summary>
        void GiftBtnHandle()
        {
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

        public bool IsHasGift()
        {
            return _hasGiftDoNotReceived;
        }
        /// <summary>
        /// Loads the SendGift scene additively and polls every 100 ms until
        /// SendGiftManager.Instance appears, then opens the single-friend send popup. Because the
        /// method is async void, the click handler returns at once.
        /// </summary>
        async void HandleSendGiftToAFriend()
        {
            Singleton<LoadingManager>.Instance.Show();
            Singleton<SceneBase>.Instance.LoadScene("SendGift", LoadSceneMode.Additive, true);

            while (SendGiftManager.Instance == null)
            {
                await System.Threading.Tasks.Task.Delay(100);
            }
            SendGiftManager.Instance.ShowPopupSendSingle();

        }
        void HandleReceiveGiftFromAFriend()
        {
        
            // The friend list is reloaded through UIFriend in both callbacks.
            API.ReceiveGift(this, () => {
                UIFriend.Instance.ReloadData();

            },
            () => {
                UIFriend.Instance.ReloadData();
            });
        }
        void Accept() {
            API.AcceptFriend(friendData, () => AddFriendMainHandle.Instance.LoadListAfterAction(friendData, FriendActionType.ACCEPT));
        }

        void Reject() {
            API.DeleteFriendRequest(friendData, () => AddFriendMainHandle.Instance.LoadListAfterAction(friendData, FriendActionType.DECLINE));
        }
        /// <summary>
        /// Opens the request popup and then gives it this friend and an empty message box.
        /// </summary>
        void SendRq() {
            var popup = AddFriendMainHandle.Instance.GetFriendMesage();
            popup.gameObject.SetActive(true);
            if (popup)
            {
                popup.GetFriendData(friendData);
                popup.ClearMessage();
            }
        }

        /// <summary>
        /// Reuses the shared dialog. The text and the accept handler are replaced on each click, so
        /// the dialog acts for whichever row opened it last.
        /// </summary>
        void CancelRqClick() {

            _unFriendDialog.gameObject.SetActive(true);

            _unFriendDialog.SetContents("<color=white>Bạn có muốn xóa </color>" + friendData.userName + "<color=white> khỏi danh sách yêu cầu đã gửi không?</color>");
            _unFriendDialog.SetAcceptHandle(CancelRq);
        }

        void UnFriendClick() {

            _unFriendDialog.gameObject.SetActive(true);
            _unFriendDialog.SetContents("<color=white>Bạn có muốn xóa </color>" + friendData.userName + "<color=white> khỏi danh sách bạn bè không?</color>");
            _unFriendDialog.SetAcceptHandle(UnFriendHandle);
        }

        void ShowFriendInfor() {

            if (FriendInfor.Instance) {

                FriendInfor.Instance.SetFriendInfor(friendData);
            }
        }

        /// <summary>
        /// Removes the Friend scene, loads Chat additively and then writes this friend's id, name
        /// and character index into the ChatData singleton, together with the flags that mark a
        /// private chat started from this UI.
        /// </summary>
        void OpenChatUI() {
            Singleton<LoadingManager>.Instance.Show();
            Singleton<SceneBase>.Instance.RemoveScene("Friend");
            Singleton<SceneBase>.Instance.LoadScene("Chat", LoadSceneMode.Additive, true);
            Singleton<Chat.ChatData>.Instance.IsFromAddFriendUI = true;
            ObjectChatResult chatResult = new ObjectChatResult(friendData.userId, friendData.userName, friendData.lastSelectedCharacterIndex);
            Singleton<Chat.ChatData>.Instance.ChatObjectData = chatResult;
            Singleton<Chat.ChatData>.Instance.IsCalledChatPrivate = true;
        }

        void CancelRq()
        {
            API.CancelFriendRequest(friendData, () => AddFriendMainHandle.Instance.LoadListAfterAction(friendData, FriendActionType.CANCEL_REQUEST));

        }

        /// <summary>
        /// The local chat history, keyed by user name, is deleted right away and does not wait for
        /// the unfriend callback.
        /// </summary>
        void UnFriendHandle()
        {
            API.UnFriend(friendData, () => AddFriendMainHandle.Instance.LoadListAfterAction(friendData, FriendActionType.UN_FRIEND));
            if(Chat.ChatHandle.Instance)
                Chat.ChatHandle.Instance.DeleteChatContents(this.friendData.userName);
        }

        /// <summary>
        /// An empty search matches every row. Otherwise the row matches on a case-insensitive
        /// substring of userName, and a row with no data or an empty name does not match. Example:
        /// "la" matches a user named "Player" because "PLAYER" contains "LA".
        /// </summary>
        public bool IsSearchResult(string search_content) {
            return search_content.Length == 0 || this.friendData!=null && this.friendData.userName.Length > 0  && this.friendData.userName.ToUpper().Contains(search_content.ToUpper());
        }
        [SerializeField] private TMP_Text name;
        [SerializeField] private TMP_Text nickname;
        [SerializeField] private TMP_Text level;
        [SerializeField] private Image imgHead;

        [SerializeField] private Image imgBody;

        [SerializeField]
        private InputField inputMessTxt;
        [SerializeField]
        private Text messTxt;

        [SerializeField] private GameObject iconNewFriend;

        /// <summary>
        /// Set player componenets.
        /// </summary>
        public void SetData(FriendData data, FriendMode mode) {

            this.SetHandleForButton();
            SelectMode(mode);

            SetFriendData(data, mode);
        }

        /// <summary>
        /// The text fields are optional. In FRIEND mode iconNewFriend and giftBtn must be assigned,
        /// and the gift button is set up from the data. WAIT_CONFIRM uses isNewRequest for the
        /// icon, and other modes leave the icon and gift button as they were. friendData is stored
        /// last.
        /// </summary>
        public void SetFriendData(FriendData data, FriendMode mode)
        {
            if (name != null)
            {
                this.name.text = data.userName.ToUpper();
            }

            if (level != null)
            {
                level.text = data.level.ToString();
            }

            if (nickname != null)
            {
                nickname.text = data.nickName;
            }

            if(messTxt != null)
            {
                messTxt.text = data.sentRequestAddFriendMessage;
            }

            if (mode == FriendMode.FRIEND)
            {
                if (data.isNewFriend)
                {
                    iconNewFriend.gameObject.SetActive(true);
                }
                else
                {
                    iconNewFriend.gameObject.SetActive(false);
                }

                giftBtn.gameObject.SetActive(true);
                InitGiftBtn(data.canSendGift, data.hasGiftDoNotReceived);
            }else if(mode == FriendMode.WAIT_CONFIRM)
            {
                if (data.isNewRequest)
                {
                    iconNewFriend.gameObject.SetActive(true);
                }
                else
                {
                    iconNewFriend.gameObject.SetActive(false);
                }
            }

            friendData = data;
        }

        /// <summary>
        /// A pending gift to receive takes precedence over sending. Example: hasGiftDoNotReceived
        /// true and canSendGift true gives NOTRECEIVED; false and true gives RECEIVEDNOTSENT; both
        /// false gives RECEIVEDSENT, which shows the last sprite and disables the button.
        /// </summary>
        public void InitGiftBtn(bool canSendGift, bool hasGiftDoNotReceived)
        {
            _canSendGift = canSendGift;
            _hasGiftDoNotReceived = hasGiftDoNotReceived;

            giftBtn.gameObject.SetActive(true);
            if (hasGiftDoNotReceived)
            {
                _status = GiftBtnStatus.NOTRECEIVED;
            }
            else if (canSendGift)
            {
                _status = GiftBtnStatus.RECEIVEDNOTSENT;
            }
            else
            {
                _status = GiftBtnStatus.RECEIVEDSENT;
            }
            giftBtnImage.sprite = avatarBtnGifts[(int)_status];
            giftBtn.interactable = _status != GiftBtnStatus.RECEIVEDSENT;
        }


        /// <summary>
        /// Status values other than ONLINE and OFFLINE leave the icon unchanged.
        /// </summary>
        public void SetStatus(FriendStatus status) {
            switch (status) {
                case FriendStatus.ONLINE:
                    icon.sprite = onlineIcon;
                    break;
                case FriendStatus.OFFLINE:
                    icon.sprite = offlineIcon;
                    break;
            }
        }

        /// <summary>
        /// Returns an empty string when no data has been set yet.
        /// </summary>
        public string GetName() {
            if (friendData != null)
            {
                return friendData.userName.Trim();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Unlike GetName, this needs friendData to be set.
        /// </summary>
        public int GetIndexAvatar()
        {
            return friendData.lastSelectedCharacterIndex;
        }

        public void HandleSendGiftToAFriendSuccess()
        {
            // Only the can-send flag is cleared; a pending gift to receive still decides the
            // state.
            InitGiftBtn(false, this._hasGiftDoNotReceived);
            SendGiftManager.Instance.CloseAll();
        }

        /// <summary>
        /// Refreshes the user info, clears the pending-receive flag and loads the ReceiveGift
        /// scene. Like the send flow, it then polls every 100 ms until
        /// ReceiveGiftPopupManager.Instance exists. It shows one popup for each received gift
        /// before it updates the quick-receive button.
        /// </summary>
        public async void HandleReceivedGiftFromAFriendSuccess(List<ReceiveGiftResponseDTO> giftReceives)
        {
            API.GetAndUpdateUserInfo(false);

            InitGiftBtn(_canSendGift, false);


            Singleton<LoadingManager>.Instance.Show();
            Singleton<SceneBase>.Instance.LoadScene("ReceiveGift", LoadSceneMode.Additive, true);

            while (ReceiveGiftPopupManager.Instance == null)
            {
                await System.Threading.Tasks.Task.Delay(100);
            }

            foreach(var item in giftReceives)
            {
                ReceiveGiftPopupManager.Instance.InitPopupReceiveFromAFriend(item);
            }

            AddFriendMainHandle.Instance.UpdateStatusQuickReceiveBtn();
        }

        public string GetUserId() { 
            if(friendData != null) {
                return friendData.userId;
            }
            return string.Empty;
        }
        /// <summary>
        /// Null entries are skipped. A mode with no case leaves every group hidden.
        /// </summary>
        public void SelectMode(FriendMode mode) {

            ResetMode();

            switch (mode) {

                case FriendMode.CAN_SEND_RQ:
                    foreach (var item in sendRqModes) {
                        if (item) {

                            item.SetActive(true);
                        }
                    }
                    break;
                case FriendMode.CAN_CANCEL_RQ:
                    foreach (var item in cancelRqModes) {
                        if (item) {
                            item.SetActive(true);
                        }
                    }
                    break;
                case FriendMode.WAIT_CONFIRM:
                    foreach (var item in waitConfirmRqModes) {
                        if (item) {
                            item.SetActive(true);
                        }
                    }
                    break;
                case FriendMode.FRIEND:
                    foreach (var item in friendModes) {
                        if (item) {
                            item.SetActive(true);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows the friend group directly and resets the gift button from the new data. It does
        /// not touch the texts or iconNewFriend. The parameter hides the field, so the stored
        /// friendData stays unchanged.
        /// </summary>
        public void UpdateGiftBtnAfterAcceptInvite(FriendData friendData)
        {
            ResetMode();
            foreach (var item in friendModes)
            {
                if (item)
                {
                    item.SetActive(true);
                }
            }
            InitGiftBtn(friendData.canSendGift, friendData.hasGiftDoNotReceived);
        }

        void ResetMode() {
            foreach (var item in sendRqModes) {
                if (item) {

                    item.SetActive(false);
                }
            }
            foreach (var item in cancelRqModes) {
                if (item) {
                    item.SetActive(false);
                }
            }
            foreach (var item in waitConfirmRqModes) {
                if (item) {
                    item.SetActive(false);
                }
            }
            foreach (var item in friendModes) {
                if (item) {
                    item.SetActive(false);
                }
            }
        }
    }
}
