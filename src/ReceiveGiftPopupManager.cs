/*
 * Drives the received-gift scene, which shows either a single-gift popup or a list of senders.
 * Awake publishes the static Instance that callers wait for after loading the scene, and hides the
 * loading overlay those callers showed. It also wires both close buttons to remove the whole
 * scene. InitPopupReceiveFromAFriend fills the single-gift view from one response.
 * InitPopupReceiveFromFriends reuses a pool of GiftInfo rows sized to the list it is given.
 */
using DraneTia.APIDataType;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ReceiveGiftPopupManager : MonoBehaviour
{
    [SerializeField] Image giftIcon;
    [SerializeField] TMP_Text valueOfGift;
    [SerializeField] TMP_Text sender;

    [SerializeField] Text numberReceive;

    [SerializeField] UnityEngine.UI.Button btnCloseReceiveFromAFriend;
    [SerializeField] UnityEngine.UI.Button btnCloseReceiveFromFriends;

    [SerializeField] GameObject receiveGiftFromAFriendPopup;
    [SerializeField] GameObject receiveGiftFromFriendsPopup;

    [SerializeField] GameObject listGiftContent;

    [SerializeField] List<Sprite> bigIconGifts;

    [SerializeField] GiftInfo giftInfoPrefab;
    List<GiftInfo> _listGiftInfoObject = new();

    public List<Sprite> avatarSenders;
    public List<Sprite> smallGiftIcons;

    public static ReceiveGiftPopupManager Instance;

    void Awake()
    {
        Instance = this;
        LoadingManager.Instance.Hide();

        btnCloseReceiveFromAFriend.onClick.AddListener(CloseAll);
        btnCloseReceiveFromFriends.onClick.AddListener(CloseAll);
    }


    public void ShowReceiveGiftFromAFriendPopup()
    {
        receiveGiftFromAFriendPopup.SetActive(true);
    }

    public void ShowReceiveGiftFromFriendsPopup()
    {
        receiveGiftFromFriendsPopup.SetActive(true);
    }

    public void CloseAll()
    {
        // Both close buttons end here, and removing the scene drops both popups at once.
        SceneBase.Instance.RemoveScene("ReceiveGift");
    }

    public void InitPopupReceiveFromAFriend(ReceiveGiftResponseDTO newGift)
    {
        // The icon is picked by the gift type's integer value, so bigIconGifts must be ordered to
        // match that enum.
        giftIcon.sprite = bigIconGifts[(int)newGift.giftType];
        valueOfGift.text = Brirovel.Common.Format.FormatNumber(newGift.amount);
        sender.text = $"<color=#52E1EE>{newGift.displayName}</color> đã tặng bạn {newGift.giftType.ToString().ToLower()}";
        ShowReceiveGiftFromAFriendPopup();
    }

    public void InitPopupReceiveFromFriends(List<GiftInfoDTO> listGift) 
    {
        // Rows are reused across calls: extras are destroyed from the end, missing ones are
        // instantiated, and then every row is re-initialised. For example, 5 rows and 3 gifts
        // destroys indices 4 and 3, while 1 row and 3 gifts adds 2.
        for(int i = _listGiftInfoObject.Count - 1; i >= listGift.Count; i--)
        {
            Destroy(_listGiftInfoObject[i].gameObject);
            _listGiftInfoObject.RemoveAt(i);
        }

        while(_listGiftInfoObject.Count < listGift.Count)
        {
            GiftInfo pf = Instantiate(giftInfoPrefab, listGiftContent.transform);
            _listGiftInfoObject.Add( pf );
        }

        for (int i = 0; i < listGift.Count; i++)
        {
            _listGiftInfoObject[i].Init(listGift[i]);
        }

        numberReceive.text = $"Bạn đã nhận được quà từ <color=#D85600>{listGift.Count.ToString()}</color> người";

        ShowReceiveGiftFromFriendsPopup();
    }
}
