/*
 * Asks for confirmation before a friend request is sent, with an optional message.
 * FriendUnit.SendRq activates it and then calls GetFriendData and ClearMessage, so friendData is
 * set before Accept can run. While it is enabled, the main handler's Enter-key flag is off, so
 * Return is handled only here.
 */
using System.Linq;
using UnityEngine;
using PlayFab.ClientModels;
using UnityEngine.UI;
using DG.Tweening;
using DraneTia.APIDataType;
using TMPro;

namespace AddFriend
{
    public class FriendMesage : MonoBehaviour
    {
        [SerializeField]
        private Button cancelBtn;
        [SerializeField]
        private Button acceptBtn;
        [SerializeField]
        private InputField message;
        [SerializeField]
        private TMP_Text question;
        private FriendData friendData;
        const string DefaultMess = "Xin Chào! Làm bạn với mình nhé!";

        void Awake()
        {
        }

        // Start is called before the first frame update
        void Start()
        {
            this.cancelBtn?.onClick.AddListener(this.OnClickCancel);
            this.acceptBtn?.onClick.AddListener(this.OnClickAccept);
        }

        /// <summary>
        /// Selecting the accept button gives it keyboard focus as soon as the popup opens.
        /// </summary>
        private void OnEnable()
        {
            if(AddFriendMainHandle.Instance)
                AddFriendMainHandle.Instance.IsUseEnterKey = false;
            acceptBtn?.Select();
        }

        private void OnDisable()
        {
            if(AddFriendMainHandle.Instance)
                AddFriendMainHandle.Instance.IsUseEnterKey = true;
        }

        void OnClickCancel()
        {
            this.gameObject.SetActive(false);
        }

        void OnClickAccept()
        {
            // Copying the field into a local makes the callback refresh the list for this friend,
            // even if GetFriendData is called again before the request returns.
            var friData = friendData;
            API.SendFriendRequest(friData, message.text, () => AddFriendMainHandle.Instance.LoadListAfterAction(friData, FriendActionType.SEND_REQUEST));
            this.gameObject.SetActive(false);
        }


        public void GetFriendData(FriendData friData) 
        {
            friendData = friData;
            question.text = "<color=white>Bạn có muốn gửi yêu cầu kết bạn với </color>" + friData.userName + "<color=white> không?</color>";
        }

        public void ClearMessage() {

            message.text = string.Empty;
        }

        /// <summary>
        /// Pressing Return while the popup is active does the same as clicking accept.
        /// </summary>
        void Update() {

            if (Input.GetKeyDown(KeyCode.Return)) {
                acceptBtn?.onClick.Invoke();
            }
        }
    }
}
