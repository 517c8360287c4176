/*
 * Popup that tells the player a friend has removed them. SetData stores the name and builds the
 * message. Closing, by the button or by the Return key, makes ChatHandle delete that friend's chat
 * contents and turn off chat input, then clears the stored name and hides the popup. Awake
 * publishes the most recently awakened instance as Instance.
 */
using DraneTia;
using UnityEngine;
using UnityEngine.UI;

namespace Chat
{
    public class NotifyUnFriend : MonoBehaviour
    {
        public static NotifyUnFriend Instance;
        [SerializeField] private Button closeBtn;
        [SerializeField] private TMPro.TMP_Text MessContents;
        private string friendName;
        void Awake()
        {
            Instance = this;
        }
        // Start is called before the first frame update
        void Start()
        {
            closeBtn?.onClick.AddListener(CloseOnClick);
        }
        void OnEnable()
        {
            // Selecting the close button each time the popup is enabled puts keyboard focus on it.
            closeBtn?.Select();
        }
        private void CloseOnClick()
        {
            // friendName must have been set by SetData before closing, since Trim is called on it.
            // A blank name skips the ChatHandle calls but still hides the popup.
            if(ChatHandle.Instance && friendName.Trim() != string.Empty)
            {
                ChatHandle.Instance.DeleteChatContents(friendName);
                ChatHandle.Instance.SetActiveChatInput(false);
            }
            friendName = string.Empty;
            gameObject.SetActive(false);
        }

        public void SetData(string friName)
        {
            // Builds the upper-cased friend name followed by white Vietnamese text saying this
            // player removed you from their friend list and can no longer be chatted with.
            MessContents.text = friName.Trim().ToUpper() + "<color=white> đã xóa bạn khỏi danh sách bạn bè. Hiện tại không thể trò chuyện với người chơi này.</color>";
            friendName = friName;
        }

        private void Update()
        {
            // Pressing Return runs the same listener as a click, so both paths share one close
            // routine.
            if (Input.GetKeyDown(KeyCode.Return))
            {
                closeBtn?.onClick.Invoke();
            }
        }
    }
}
