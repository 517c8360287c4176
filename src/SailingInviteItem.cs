/*
 * Shows one friend row in the invite list. Init sets the name, avatar, status icon and status
 * label from a Friend, and enables the invite button only when the friend is free. UpdateStatus
 * re-runs Init when a status change arrives for this name. Pressing invite sends a room invite for
 * the current room id and locks the button for three seconds.
 */
using Brirovel.ClientSocket;
using Brirovel.Room;
using Brirovel.Room.DTO;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SailingInviteItem : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtName;
    [SerializeField] private TextMeshProUGUI txtStatusOnline;
    [SerializeField] private Button btnInvite;
    [SerializeField] private List<GameObject> iconStatus;
    [SerializeField] private Image avatar;
    [SerializeField] private List<Sprite> avatars = new List<Sprite>();

    private Friend _friend;
    // Start is called before the first frame update
    void Start()
    {
        btnInvite.onClick.AddListener(OnClickInvite);
    }

    public Friend GetUser()
    {
        return _friend;
    }
    public void Init(Friend friend)
    {
        txtName.text = friend.displayName;
        // CharacterIndex picks the sprite directly, so it must be a valid index into the avatars
        // list.
        avatar.sprite = avatars[friend.CharacterIndex];

        foreach (var icon in iconStatus)
        {
            icon.SetActive(false);
        }

        Debug.LogError("friend state: " + friend.userState);
        // NONE is rewritten to FREE on the friend object itself before it is stored, so every
        // later state check here sees FREE.
        if (friend.userState == ResponseInvite.NONE)
        {
            friend.userState = ResponseInvite.FREE;
        }
        // Icon slots are 0 for free, 1 for offline, 2 for already in this room or accepted, and 3
        // for another room or any other state, so iconStatus needs at least four entries.
        switch (friend.userState)
        {
            case ResponseInvite.FREE:
                iconStatus[0].SetActive(true);
                txtStatusOnline.text = "<color=green>Trực tuyến</color>";
                break;
            case ResponseInvite.OFFLINE:
                iconStatus[1].SetActive(true);
                txtStatusOnline.text = "<color=grey>Không trực tuyến</color>";
                break;
            case ResponseInvite.IN_SAME_ROOM:
            case ResponseInvite.ACCEPT:
                iconStatus[2].SetActive(true);
                txtStatusOnline.text = "<color=yellow>Đã ở trong phòng</color>";
                break;
            case ResponseInvite.IN_ANOTHER_ROOM:
                iconStatus[3].SetActive(true);
                txtStatusOnline.text = "<color=#52E2EF>Đang trong phòng khác</color>";
                break;
            default:
                iconStatus[3].SetActive(true);
                txtStatusOnline.text = "<color=yellow>Không xác định</color> :" + friend.userState.ToString();
                break;
        }

        btnInvite.interactable = friend.userState == ResponseInvite.FREE || friend.userState == ResponseInvite.NONE;
        _friend = friend;
    }

    void OnClickInvite()
    {
        StartCoroutine(DelayInvite());
        UserSocketClient.SendInviteRoom(_friend.userId, _friend.displayName, RoomOptionParam.Instance.roomId);
    }

    IEnumerator DelayInvite()
    {
        btnInvite.interactable = false;
        
        yield return new WaitForSeconds(3);

        // After the lock ends, the button is re-enabled only if the friend is still FREE;
        // UpdateStatus may have changed the state in the meantime.
        btnInvite.interactable = _friend.userState == ResponseInvite.FREE;
    }

    public bool UpdateStatus(string userName, ResponseInvite responseInvite)
    {
        // Names are compared exactly, including case. Init must have run before this, so that
        // _friend is set.
        if (!_friend.displayName.Equals(userName))
        {
            return false;
        }

        foreach (var icon in iconStatus)
        {
            icon.SetActive(false);
        }

        _friend.userState = responseInvite;
        Init(_friend);
        return true;
    }
}
