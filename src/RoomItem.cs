/*
 * Shows one room of a room list as labels, a lock or ticket icon, a viewer marker and per-seat
 * player icons, and sends a join request when its button is clicked. Init must run before any
 * click, because OnClickJoin reads the room stored there. A room with a password is handed to the
 * password panel instead of being joined directly. Otherwise the loading overlay is shown with a
 * callback that requests the room list again, and the join request goes out over the socket.
 */
using DraneTia.APIDataType;
using Brirovel.ClientSocket;
using Brirovel.Room;
using Newtonsoft.Json;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RoomItem : MonoBehaviour
{
    [Header("UI Components")]
    [SerializeField] private Button joinButton;
    [SerializeField] private TMP_Text id;
    [SerializeField] private TMP_Text roomName;
    [SerializeField] private TMP_Text ownerName;
    [SerializeField] private TMP_Text status;
    [SerializeField] private TMP_Text playerNumber;
    [SerializeField] private TMP_Text itemName;
    [SerializeField] private TMP_Text shortId;
    [SerializeField] private Image roomIcon;

    [Header("Room Icon Images")]
    [SerializeField] private Sprite lockIcon;
    /// <summary>
    /// Indexed by the required item's Index minus 101, so item 101 uses element 0 and item 103 uses
    /// element 2.
    /// </summary>
    [SerializeField] private List<Sprite> ticketIcon;
    [SerializeField] private GameObject viewerIcon;
    /// <summary>
    /// Needs at least maxPlayer entries for any room passed to Init, since seats 0 to maxPlayer-1
    /// are indexed directly.
    /// </summary>
    [SerializeField] private List<RoomPlayerUIManager> playerUIManagers;

    private RoomGame _roomData;

    private void Start()
    {
        joinButton.onClick.AddListener(OnClickJoin);
    }

    private void OnClickJoin()
    {
        // The room id is stored before the password check, so the password panel's join path sees
        // it too.
        RoomOptionParam.Instance.roomId = _roomData.roomId;
        if (!string.IsNullOrEmpty(_roomData.password))
        {
            RoomUI.Instance.JoinWithPass.Show(_roomData);
            return;
        }

        // The callback only requests a new list for Math Battle and Typing games; for any other
        // game type it does nothing.
        Singleton<LoadingManager>.Instance.Show(true, () =>
        {
            if (Singleton<RoomData>.Instance.GameType == GameType.MathBattleGame)
            {
                API.GetListRoom("MathBattleGame");
            }

            if (Singleton<RoomData>.Instance.GameType == GameType.TypingGame)
            {
                API.GetListRoom("TypingGame");
            }
        }, null, 5f);

        UserSocketClient.SendJoinRoomRequest(_roomData);
    }

    public void Init(int index, RoomGame roomData)
    {
        _roomData = roomData;
        id.text = index.ToString();
        roomName.text = _roomData.roomName;
        ownerName.text = _roomData.roomOwner;
        playerNumber.text = roomData.currentPlayer + "/" + roomData.maxPlayer;
        // Join is enabled only while a seat is free: 3/4 enables it, 4/4 disables it.
        joinButton.interactable = roomData.currentPlayer < roomData.maxPlayer;
        itemName.gameObject.SetActive(false);
        shortId.text = roomData.shortId.ToString();
        // A password takes precedence: a locked room shows the lock icon even if it also requires
        // an item, and the item name stays hidden.
        if (string.IsNullOrEmpty(roomData.password))
        {
            if (roomData.requireItem != null)
            {
                roomIcon.sprite = ticketIcon[roomData.requireItem.Index - 101];
                roomIcon.gameObject.SetActive(true);
                itemName.SetText(roomData.requireItem.Name, true);
                itemName.gameObject.SetActive(true);
            }
            else
            {
                roomIcon.gameObject.SetActive(false);
            }
        }
        else
        {
            roomIcon.gameObject.SetActive(true);
            roomIcon.sprite = lockIcon;
        }

        // configJson is parsed as the Math Battle config type for every room, and only its
        // IsOnlyViewer flag is used.
        ConfigJsonMathBattleGame roomConfig = JsonConvert.DeserializeObject<ConfigJsonMathBattleGame>(roomData.configJson);

        viewerIcon.SetActive(roomConfig.IsOnlyViewer);

        // Seats up to maxPlayer are shown in the reset (unavailable) state, and the rest of the
        // pool is hidden by the next loop.
        for (int i = 0; i < roomData.maxPlayer; i++)
        {
            playerUIManagers[i].gameObject.SetActive(true);
            playerUIManagers[i].ResetIcons();
        }

        for (int i = roomData.maxPlayer; i < playerUIManagers.Count; i++)
        {
            playerUIManagers[i].gameObject.SetActive(false);
        }

        // The first currentPlayer seats get the filled icon. For 2/4, seats 0-1 show available and
        // seats 2-3 stay unavailable; for 4/4, all four show full.
        for (int i = 0; i < roomData.currentPlayer; i++)
        {
            playerUIManagers[i].UpdatePlayerIcon(roomData.currentPlayer, roomData.maxPlayer);
        }

        joinButton.interactable = roomData.currentPlayer < roomData.maxPlayer;
    }
}
