/*
 * Controller of the room scene, reached by the list, rows and password panel through the static
 * Instance set in Awake. Start hides the loading overlay, and InitDialog takes the pending
 * RoomDetail from RoomData and shows the matching dialog. SetupUI then hides the sub-panels and,
 * if the list was open before, reopens it. InitDialog must run before SetupUI, because SetupUI
 * reads the detail that InitDialog stores. ShowDialog chooses a dialog by dialogType and binds yes
 * and no callbacks. These callbacks request a room list, load another scene, or remove this scene.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DraneTia.APIDataType;
using Brirovel.ClientSocket;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RoomUI : MonoBehaviour
{
    [SerializeField] private RoomDialog masterDuongDialog;
    [SerializeField] private RoomDialog dialog;
    [SerializeField] private RoomList list;
    [SerializeField] private RoomCreate create;

    [SerializeField] private RoomFind find;
    [SerializeField] private RoomJoinWithPass joinWithPass;

    [SerializeField] private RoomNotify notify;

    /// <summary>
    /// Copied from RoomData.Detail in InitDialog. The shared value is then cleared, so each detail
    /// is used by one scene load only.
    /// </summary>
    private RoomDetail currentRoomDetail;
    /// <summary>
    /// Points to the most recently awoken RoomUI.
    /// </summary>
    public static RoomUI Instance;
    public RoomJoinWithPass JoinWithPass => joinWithPass;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        Singleton<LoadingManager>.Instance.Hide();
        // This order matters, because SetupUI reads currentRoomDetail, which InitDialog fills.
        InitDialog();
        SetupUI();
        
        MainGame.Instance.ResetDefaultMiniMap();
    }

    private void SetupUI()
    {
        list.gameObject.SetActive(false);
        create.gameObject.SetActive(false);
        find.gameObject.SetActive(false);
        joinWithPass.gameObject.SetActive(false);
        notify.gameObject.SetActive(false);
        // The flag is set by RoomList.Start. It is cleared here, and for Typing online or Math the
        // dialog's yes action runs again so the user goes straight back to the room list.
        if (Singleton<RoomData>.Instance.IsOpenListRoom)
        {
            Singleton<RoomData>.Instance.IsOpenListRoom = false;

            if (currentRoomDetail.dialogType == DialogType.TYPING_ONLINE ||
                currentRoomDetail.dialogType == DialogType.MATH)
            {
                dialog.InvokeClickBtnYes();
            }
        }
    }

    private void InitDialog()
    {
        currentRoomDetail = Singleton<RoomData>.Instance.Detail;
        // When no detail was left in RoomData, no dialog is shown and the shared value is left as
        // it is.
        if (!currentRoomDetail)
        {
            return;
        }

        ShowDialog();

        Singleton<RoomData>.Instance.Detail = null;
    }

    /// <summary>
    /// Entry point for room-list results. It hides the loading overlay and the dialog buttons
    /// before filling the rows.
    /// </summary>
    public void UpdateRoomList(List<RoomGame> dataResults)
    {
        Singleton<LoadingManager>.Instance.Hide();
        dialog.HideButtons();
        list.Show();
        list.GenerateRoomItems(dataResults);
    }

    public void InitRoomCreate()
    {
        create.Show();
        list.Hide();
        // The list is hidden while the create panel is shown, and the dialog switches to its
        // create-room layout.
        dialog.ShowDialogCreateRoom();
    }

    private void OnRemoveRoomUIScene()
    {
        Singleton<Config>.Instance.SetNotUseKeyCode();
        Singleton<SceneBase>.Instance.RemoveScene("RoomUI");
    }

    private void OnClickOKMath()
    {
        Debug.LogError("OnClickOKMath()");
        Singleton<LoadingManager>.Instance.Show(true, () =>
            {
                Singleton<Notice>.Instance.Show("Thông báo", "Máy chủ không phản hồi, bạn thử lại nhé!", "", "Đóng", null, null, true);
            }, null, 10f
        );

        // An enum's ToString returns its member name, e.g. MathBattleGame, which matches the
        // literal strings used for the same request elsewhere.
        API.GetListRoom(Singleton<RoomData>.Instance.GameType.ToString());

        dialog.ShowDialogListRoom();
    }

    private void OnClickOKRanking()
    {
        Singleton<LoadingManager>.Instance.Show(false, null, null, 5f);
        Singleton<SceneBase>.Instance.RemoveScene("RoomUI");
        // RoomUI is removed before Ranking is loaded additively, whereas the Library path keeps
        // RoomUI loaded.
        Singleton<SceneBase>.Instance.LoadScene("Ranking", LoadSceneMode.Additive, true);
    }

    private void OnClickOKLibrary()
    {
        Singleton<LoadingManager>.Instance.Show(false, null, null, 5f);
        Singleton<SceneBase>.Instance.LoadScene("Library", LoadSceneMode.Additive, true);
    }

    /// <summary>
    /// Sets the practice mode before loading, then loads TypingGame in Single mode, which replaces
    /// all loaded scenes, and tells the server the player left the main screen.
    /// </summary>
    private void OnClickOKTypingOffline()
    {
        Singleton<TypingGameCollectData>.Instance.GameType = TypingGameType.TYPING_PRACTICE;
        API.PostLatestLevel();
        MainGame.Instance.ShowWaitingPanel();
        Singleton<SceneBase>.Instance.LoadScene("TypingGame", LoadSceneMode.Single, true);
        UserSocketClient.SendLeaveMainScreen();
    }

    private void OnClickOKTypingOnline()
    {
        Debug.LogError("OnClickOKTypingOnline()");
        Singleton<LoadingManager>.Instance.Show(true, () =>
        {
            Singleton<Notice>.Instance.Show("Thông báo", "Máy chủ không phản hồi, bạn thử lại nhé...", "", "Đóng", null, null, true);
        }, null, 10f);

        API.GetListRoom("TypingGame");
        dialog.ShowDialogListRoom();
    }

    private void OnClickCertificatePractice()
    {
        Singleton<TypingGameCollectData>.Instance.GameType = TypingGameType.CERTIFICATE_PRACTICE;
        MainGame.Instance.ShowWaitingPanel();
        Singleton<SceneBase>.Instance.LoadScene("TypingGame", LoadSceneMode.Single, true);
        UserSocketClient.SendLeaveMainScreen();
    }

    /// <summary>
    /// The exam time window is checked again at click time. Outside it, the button is disabled and
    /// a notice is shown instead of loading the game.
    /// </summary>
    private void OnClickCertificateCompetition()
    {
        if (!Singleton<TypingGameCollectData>.Instance.CheckTimeCertificateExam())
        {
            masterDuongDialog.SetActiveBtnCertificateCompetition(false);
            Singleton<Notice>.Instance.Show("Thông báo", "Ngoài thời gian cho phép thi chứng chỉ, vui lòng chọn chế độ chơi khác", "", "Đóng", null, null, true);
            return;
        }
        else
        {
            masterDuongDialog.SetActiveBtnCertificateCompetition(true);
        }
        Singleton<TypingGameCollectData>.Instance.GameType = TypingGameType.CERTIFICATE_COMPETITION;
        MainGame.Instance.ShowWaitingPanel();
        Singleton<SceneBase>.Instance.LoadScene("TypingGame", LoadSceneMode.Single, true);
        UserSocketClient.SendLeaveMainScreen();
    }
    
    /// <summary>
    /// Only Typing online and Math have a room list. Every other dialog type just removes this
    /// scene.
    /// </summary>
    public void ShowRoomList()
    {
        switch (currentRoomDetail.dialogType)
        {
            case DialogType.TYPING_ONLINE:
                OnClickOKTypingOnline();
                break;
            case DialogType.MATH:
                OnClickOKMath();
                break;
            default:
                Singleton<SceneBase>.Instance.RemoveScene("RoomUI");
                break;
        }
    }

    /// <summary>
    /// Turns on the plain dialog and hides the certificate dialog. Typing offline then swaps back
    /// to the certificate dialog, and a missing type gets a dialog with no detail and no yes
    /// action.
    /// </summary>
    public void ShowDialog()
    {
        dialog.gameObject.SetActive(true);
        masterDuongDialog.gameObject.SetActive(false);
        dialog.ShowButtons();
        switch (currentRoomDetail.dialogType)
        {
            case DialogType.LIBRARY:
                dialog.Show(currentRoomDetail, OnClickOKLibrary, OnRemoveRoomUIScene, "Có", "Không",
                    null, "Thi thử", null, "Thi chứng chỉ");
                break;
            case DialogType.RANKING:
                dialog.Show(currentRoomDetail, OnClickOKRanking, OnRemoveRoomUIScene, "Xem", "Không",
                    null, "Thi thử", null, "Thi chứng chỉ");
                break;
            case DialogType.TYPING_OFFLINE:
                // The plain dialog is turned off here because typing offline uses the certificate
                // dialog, which is opened asynchronously below.
                dialog.gameObject.SetActive(false);
                ShowMasterDuongDialog();
                break;
            case DialogType.TYPING_ONLINE:
                dialog.Show(currentRoomDetail, OnClickOKTypingOnline, OnRemoveRoomUIScene,
                    "Có", "Không", null, "Thi thử", null, "Thi chứng chỉ");
                break;
            case DialogType.MATH:
                dialog.Show(currentRoomDetail, OnClickOKMath, OnRemoveRoomUIScene,
                    "Có", "Không", null, "Thi thử", null, "Thi chứng chỉ");
                break;
            default:
                dialog.Show(null, null, OnRemoveRoomUIScene,
                    "Có", "Không",null, "Thi thử", null, "Thi chứng chỉ");
                break;
        }     
    }

    /// <summary>
    /// Requests play settings, then polls every 100 ms for at most 3000 ms (30 checks) until
    /// TimeCertificateExam is set. After that it shows the dialog either way, enabling the
    /// competition button according to CheckTimeCertificateExam. Because the method is async void,
    /// ShowDialog returns before the dialog appears.
    /// </summary>
    private async void ShowMasterDuongDialog()
    {
        // Clearing the value first makes the loop wait for a fresh response rather than a value
        // left over from an earlier load.
        Singleton<TypingGameCollectData>.Instance.TimeCertificateExam = null;
        API.GetSettingPlay();
        Singleton<LoadingManager>.Instance.Show(false, null, null, 5f);
        int timeout = 3000;
        while (Singleton<TypingGameCollectData>.Instance.TimeCertificateExam == null && timeout > 0)
        {
            await Task.Delay(100);
            timeout -= 100;
        }
        Singleton<LoadingManager>.Instance.Hide();
        masterDuongDialog.gameObject.SetActive(true);
        if (Singleton<TypingGameCollectData>.Instance.CheckTimeCertificateExam())
        {
            masterDuongDialog.SetActiveBtnCertificateCompetition(true);
        }
        else
        {
            masterDuongDialog.SetActiveBtnCertificateCompetition(false);
        }
        masterDuongDialog.Show(currentRoomDetail, OnClickOKTypingOffline, OnRemoveRoomUIScene,
            "Luyện tập", "Không", OnClickCertificatePractice, "Thi thử", OnClickCertificateCompetition, "Thi chứng chỉ");
    }
}
