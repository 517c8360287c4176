/*
 * Shows an expanded profile card for a chat user. Init copies the user's frames, head and body
 * sprites, level, description, gender icon and friend-dependent button states into the card. The
 * UIChat used for frame sprites is found in Awake, so Init must run only after this component has
 * awoken. The exit button hides the card.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExpandUserFuntion : MonoBehaviour
{
    [SerializeField] private Button exitBtn;
    [SerializeField] private Image frameAvatar;
    [SerializeField] private Image frameLevel;
    [SerializeField] private Image imgHead;
    [SerializeField] private Image imgBody;
    [SerializeField] private TMP_Text level;
    [SerializeField] private Text description;
    [SerializeField] private GameObject iconFemale;
    [SerializeField] private GameObject iconMale;
    [SerializeField] private Button privateChatBtn;
    [SerializeField] private Button viewProfileBtn;
    [SerializeField] private Button addFriendBtn;
    [SerializeField] private Button sendGiftBtn;

    private UIChatUserItemData _userData;
    private UIChat _uiChat;

    public void Init(UIChatUserItemData userData)
    {
        _userData = userData;
        frameAvatar.sprite = _uiChat.GetFrameAvatarByIndex(userData.indexFrameAvatar);
        frameLevel.sprite = _uiChat.GetFrameLevelByIndex(userData.indexFrameLevel);
        // With no fittings dictionary, the head and body images keep their previous sprites; with
        // one, a missing key yields a null id that is passed to the lookup.
        if (userData.fittings != null)
        {
            userData.fittings.TryGetValue(Brirovel.Common.Enum.BodyPositionEnum.HEAD, out string head);
            userData.fittings.TryGetValue(Brirovel.Common.Enum.BodyPositionEnum.UPPER_BODY, out string body);
            imgHead.sprite = Singleton<Config>.Instance.GetImageAvatarHead(head);
            imgBody.sprite = Singleton<Config>.Instance.GetImageAvatarUppberBody(body);
        }

        level.text = userData.level.ToString();
        description.text = userData.description;
        // Exactly one gender icon is active: isFemale true shows the female icon, false the male
        // one.
        iconFemale.SetActive(userData.isFemale);
        iconMale.SetActive(!userData.isFemale);
        // Private chat is enabled only for friends and add-friend only for non-friends, so the two
        // buttons always have opposite states.
        privateChatBtn.interactable = userData.isMyFriend;
        addFriendBtn.interactable = !userData.isMyFriend;
    }

    private void Awake()
    {
        _uiChat = FindObjectOfType<UIChat>();
    }

    private void Start()
    {
        exitBtn.onClick.AddListener(OnClickExit);
        privateChatBtn.onClick.AddListener(OnClickPrivateChat);
    }

    private void OnClickExit()
    {
        this.gameObject.SetActive(false);
    }

    private void OnClickPrivateChat()
    {
    }

    private void OnClickViewProfile()
    {
    }

    private void OnClickSendGift()
    {
        sendGiftBtn.interactable = false;
    }

    private void OnClickAddFriend()
    {
        addFriendBtn.interactable = false;
    }
}
