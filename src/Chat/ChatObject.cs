using System;
using DG.Tweening;
using DraneTia;
using DraneTia.APIDataType;
using UnityEngine;
using UnityEngine.UI;

namespace Chat
{
    public class ChatObject : MonoBehaviour
    {
        [SerializeField] private TMPro.TMP_Text txtName;
        [SerializeField] private TMPro.TMP_Text txtUnReadNumber;

        private int _unReadNumber = 0;
        private bool _isHasChat;

        [SerializeField] private Image avatar;
        [SerializeField] private Button _SelfBtn;
        public int unReadNumber => _unReadNumber;

        public const int MAX_MESSAGE_PER_CHAT = 20;
        public bool _isReading;

        public bool IsHasChat
        {
            get => _isHasChat;
            set => _isHasChat = value;
        }

        private ObjectChatResult _chatObjectData = new ObjectChatResult();

        public ObjectChatResult chatObjectData => _chatObjectData;

        public Button SelfBtn => _SelfBtn;


        void Awake()
        {
            _SelfBtn = GetComponent<Button>();
            _SelfBtn?.onClick.AddListener(ShowChatContents);
        }

        public void ShowChatContents()
        {
            _isReading = true;
            if (ChatHandle.Instance)
            {
                if (!Singleton<ChatData>.Instance.IsFromAddFriendUI)
                {
                    if (Singleton<ChatData>.Instance.ChatObjectData != null &&
                        Singleton<ChatData>.Instance.ChatObjectData.userName != null)
                    {
                        if (Singleton<ChatData>.Instance.ChatObjectData.userName.ToLower() ==
                            _chatObjectData.userName.ToLower())
                        {
                            return;
                        }
                    }
                }

                ChatHandle.Instance.SetActiveChatInput(true);
                Singleton<ChatData>.Instance.ChatObjectData = _chatObjectData;
                ChatHandle.Instance.SetIsLastMess(false);
                ChatHandle.Instance.ShowPrivateChatContents();
                if (ChatHandle.Instance.CheckFirstLoad(_chatObjectData.userName))
                {
                    API.GetChatContents(MAX_MESSAGE_PER_CHAT, _chatObjectData.userId, null);
                }

                API.ChatSeen(Singleton<ChatData>.Instance.ChatObjectData.userId, null);
                ResetUnReadNumber();
                ChatHandle.Instance.UpdateNotifyNumber();
                ChatHandle.Instance.ClearChatInput();


            }
        }
        
        public void SetData(ObjectChatResult data)
        {
            // Update avatar
            txtName.text = data.userName.Trim().ToUpper();
            if (ChatHandle.Instance)
            {
                avatar.sprite = ChatHandle.Instance.GetSpriteByIndex(data.characterIndex);
            }

            _chatObjectData = data;
            
            GetComponent<ButtonStatus>()?.SetButtonStatusControl(ChatHandle.Instance.GetButtonStatusControl());
            if (data.unreadMessage <= 0)
            {
                txtUnReadNumber.transform.parent.gameObject.SetActive(false);
                return;
            }

            txtUnReadNumber.transform.parent.gameObject.SetActive(true);
            txtUnReadNumber.text = "" + data.unreadMessage;
            _unReadNumber = data.unreadMessage;
        }

        public int GetUnReadNumber()
        {
            _unReadNumber++;
            txtUnReadNumber.transform.parent.gameObject.SetActive(true);
            txtUnReadNumber.text = "" + _unReadNumber;
            return _unReadNumber;
        }

        public void ResetUnReadNumber()
        {
            _unReadNumber = 0;
            txtUnReadNumber.text = "" + _unReadNumber;
            txtUnReadNumber.transform.parent.gameObject.SetActive(false);
        }
    }
}
