/*
 * Confirmation popup for removing a friend. The caller sets a callback with SetAcceptHandle and
 * text with SetContents, then activates the popup. Accept runs the callback and closes it; cancel
 * only closes it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace AddFriend
{
    public class ConfirmUnFriend : MonoBehaviour
    {
        [SerializeField] private Button cancelBtn;
        [SerializeField] private Button acceptBtn;

        [SerializeField] private TMP_Text contents;

        public delegate void Handle();

        private Handle handle;

        private void Start()
        {
            cancelBtn?.onClick.AddListener(OnClickCancel);
            acceptBtn?.onClick.AddListener(OnClickAccept);
        }

        /// <summary>
        /// While the popup is shown, the main handler's Enter shortcut is off, so Return reaches
        /// this popup instead of starting a search; OnDisable turns it back on.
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

        private void OnClickCancel()
        {
            gameObject.SetActive(false);
        }

        private void OnClickAccept()
        {
            handle!.Invoke();
            gameObject.SetActive(false);
        }

        public void SetAcceptHandle(Handle handl)
        {
            handle = handl;
        }

        public void SetContents(string content)
        {
            if (contents != null)
            {
                contents.text = content;
            }
        }

        private void Update()
        {
            // Return presses accept, which invokes handle, so a handle must be set before the
            // popup is shown.
            if (Input.GetKeyDown(KeyCode.Return))
            {
                acceptBtn?.onClick.Invoke();
            }
        }
    }
}
