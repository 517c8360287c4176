/*
 * Drives the send-gift scene, where the player picks one gift and sends it to a friend row. Awake
 * publishes the static Instance and wires the close and send buttons. OnEnable, which Unity runs
 * after Awake, requests the gift list and resets the selection so Send starts disabled.
 * InitListGift builds gift tiles on both the single and multiple boards, and SetReceiverRow
 * records the target row and fills both avatars. SelectGift swaps the highlighted choice, and
 * HandleSendGift posts the request using the stored row data.
 */
using System.Collections.Generic;
using UnityEngine;
using DraneTia.APIDataType;
using TMPro;
using Brirovel.Common.Enum;
using UnityEngine.UI;
using AddFriend;

public class SendGiftManager : MonoBehaviour
{
    [SerializeField] Button btnClose;
    [SerializeField] UnityEngine.UI.Button btnSend;


    [SerializeField] Gift giftPrefab;
    [SerializeField] List<Sprite> giftIcons = new();

    [SerializeField] GameObject giftBoardToSendSingle;
    [SerializeField] GameObject giftBoardToSendMultiple;

    [SerializeField] GameObject popupSendSingle;
    [SerializeField] GameObject popupSendMultiple;

    [SerializeField] GameObject backGround;
    [SerializeField] GameObject iconHeart;
    [SerializeField] Image imgHeadPlayerAvatar;
    [SerializeField] Image imgBodyPlayerAvatar;
    [SerializeField] Image imgHeadfriendAvatar;
    [SerializeField] Image imgBodyfriendAvatar;
    [SerializeField] TMP_Text closenessText;
    [SerializeField] Text playerNameText;
    [SerializeField] Text friendNameText;

    List<GiftDTO> _listGift = new();
    Gift _giftSelected;
    UIFriendRowView _receiverRow;
    FriendData _rowData;

    public static SendGiftManager Instance;

    private void OnEnable()
    {
        API.GetListGift();
        _giftSelected = null;
        btnSend.interactable = false;
    }

    void Awake()
    {
        Instance = this;
        LoadingManager.Instance.Hide();

        btnClose.onClick.AddListener(CloseAll);
        btnSend.onClick.AddListener(HandleSendGift);
    }

    /// <summary>
    /// Invoking onClick directly runs HandleSendGift even while the button is not interactable, so
    /// the null-selection guard there still applies.
    /// </summary>
    public void CallBtnSend()
    {
        btnSend.onClick.Invoke();
    }

    public void ShowPopupSendSingle()
    {
        backGround.SetActive(true);
        popupSendSingle.SetActive(true);

        // This only re-highlights when a gift is already selected, and a fresh OnEnable leaves
        // none selected.
        if(_giftSelected) 
        {
            _giftSelected.HighLight();
        }
    }

    public void ShowPopupSendMultiple()
    {
        backGround.SetActive(true);
        popupSendMultiple.SetActive(true);
    }

    public void InitListGift(List<GiftDTO> listGift)
    {
        _listGift = listGift;
        foreach(var item in _listGift)
        {
            // Each gift gets two tiles, one per board, and both take their icon from giftIcons
            // indexed by the gift type's integer value.
            Gift pf = Instantiate(giftPrefab, giftBoardToSendSingle.transform);
            pf.Init(item.id, item.giftType, giftIcons[(int)item.giftType], item.amount, item.requireLevel, item.closeness);
            pf.SetModeSendToAFriend();

            pf = Instantiate(giftPrefab, giftBoardToSendMultiple.transform);
            pf.Init(item.id, item.giftType, giftIcons[(int)item.giftType], item.amount, item.requireLevel, item.closeness);
            pf.SetModeSendToFriends();
        }

        _giftSelected = null;
    }

    public void SetReceiverRow(UIFriendRowView uIFriendRowView)
    {
        FriendData data = uIFriendRowView.FriendData;
        _receiverRow = uIFriendRowView;
        _rowData = data;

        // set name
        friendNameText.text = data.userName;
        Fittings fittings = _rowData.fittings;
        {
            // set friend head and body image

            imgHeadfriendAvatar.sprite = Config.Instance.GetImageAvatarHead(fittings.HEAD);
            imgBodyfriendAvatar.sprite = Config.Instance.GetImageAvatarUppberBody(fittings.UPPER_BODY);
        }

        playerNameText.text = Config.Instance.UserInfo.displayName;
        {
            // set player head and body image
            SkinManager.Instance.SkinUsers.TryGetValue(BodyPositionEnum.HEAD, out string playerHead);
            SkinManager.Instance.SkinUsers.TryGetValue(BodyPositionEnum.UPPER_BODY, out string playerUppperBody);

            imgHeadPlayerAvatar.sprite = Config.Instance.GetImageAvatarHead(playerHead);
            imgBodyPlayerAvatar.sprite = Config.Instance.GetImageAvatarUppberBody(playerUppperBody);
        }
    }

    public void SelectGift(Gift gift)
    {
        // The previous tile's highlight is cleared before it is replaced, and Send stays clickable
        // from the first selection on.
        if(_giftSelected) 
        {
            _giftSelected.HideHightLight();
        }

        _giftSelected = gift;
        btnSend.interactable = true;
    }

    void HandleSendGift()
    { 
        if(_giftSelected == null)
        {
            Notice.Instance.Show("Thông báo", "Bạn chưa chọn quà để tặng");
            return;
        }
        // This uses the userId stored by SetReceiverRow, so that method must run before sending;
        // the row itself is passed along with the request.
        API.SendGift(new SendGiftRequestDTO(_rowData.userId, _giftSelected.GetId()), _receiverRow);
    }

    public void CloseAll()
    {
        SceneBase.Instance.RemoveScene("SendGift");
    }
}
