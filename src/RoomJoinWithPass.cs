/*
 * Password prompt for a locked room. Show stores the room, and the join button checks the typed
 * text against the room's password before showing the same loading overlay and sending the same
 * join request that open rooms use.
 */
using DraneTia.APIDataType;
using Brirovel.ClientSocket;
using Brirovel.Room;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RoomJoinWithPass : MonoBehaviour
{
    [SerializeField] private TMP_InputField ipfPass;
    [SerializeField] private Button btnExit;
    [SerializeField] private Button btnJoin;

    /// <summary>
    /// Set only by Show, so the join button must not be used before Show has run.
    /// </summary>
    private RoomGame _roomData;

    private void Awake()
    {
        btnExit.onClick.AddListener(Hide);
        btnJoin.onClick.AddListener(JoinRoomWithPass);
    }

    private void JoinRoomWithPass()
    {
        // This is an exact, case-sensitive comparison. A mismatch shows a notice and leaves the
        // panel open for another try.
        if (!ipfPass.text.Equals(_roomData.password))
        {
            Singleton<Notice>.Instance.Show("Thông báo", "Sai mật khẩu", "", "Đóng", null, null, true);
            return;
        }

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


    private void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show(RoomGame roomData)
    {
        gameObject.SetActive(true);
        _roomData = roomData;
    }
}
