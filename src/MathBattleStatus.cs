/*
 * Room status panel for math battle. It shows the room name, viewer overlays, a notReady image,
 * and either a Start or a Ready button. Start sends a start request with MathBattleGame's
 * ready-player list and hides its end-soon display. Ready sends the local player's index. Other
 * code decides which button is shown and whether Start is clickable.
 */
using DraneTia;
using Brirovel.ClientSocket;
using Brirovel.Room;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MathBattleStatus : MonoBehaviour
{
    [SerializeField]
    private Text txtRoomName;
    [SerializeField]
    private GameObject goViewer;
    [SerializeField]
    private GameObject goViewerEndGame;

    [SerializeField] private Button btnStart;
    [SerializeField] private Button btnReady;

    [SerializeField] private Image notReady;

    void Start()
    {
        btnReady.onClick.AddListener(OnClickReady);
        btnStart.onClick.AddListener(OnClickStart);
        // Start begins non-interactable and becomes clickable only when a caller uses
        // SetStateStartButton or SetInteractableBtnStart.
        SetStateStartButton(false);
    }

    private void OnClickStart()
    {
        // Disabling before sending stops a second click from sending another start request, and
        // nothing here re-enables it.
        btnStart.interactable = false;
        Debug.LogError("Math Battle Game Start");
        UserSocketClient.SendStartGameRequest(Config.Instance.UserData.data.id, 
            RoomOptionParam.Instance.roomId,MathBattleGame.Instance.GetListPlayerReady());
        
        
        MathBattleGame.Instance.HideEndSoon();
    }

    private void OnClickReady()
    {
        // The local player's index, as a string, is what identifies the ready request along with
        // the room id.
        UserSocketClient.SendTeamReadyRequest(MathBattleGameCollectData.Instance.MyMathBattlePlayer.Index.ToString(), RoomOptionParam.Instance.roomId);
    }

    public void SetRoomName(string roomName)
    {
        txtRoomName.text = roomName;
    }

    public void ShowGameViewer()
    {
        goViewer.SetActive(true);
    }

    public void HideGameViewer()
    {
        goViewer.SetActive(false);
    }

    public void ShowViewerEndGame()
    {
        goViewerEndGame.SetActive(true);
    }
    public void HideEndGameViewer()
    {
        goViewerEndGame.SetActive(false);
    }
    public void ShowStartButton()
    {
        btnStart.gameObject.SetActive(true);
        btnReady.gameObject.SetActive(false);
    }
    public void SetStateStartButton(bool active)
    {
        btnStart.interactable = active;
    }

    public void ShowReadyButton()
    {
        // Missing or destroyed buttons are skipped here and in HideButtons, while ShowStartButton
        // and SetActiveBtnReady use them without checking.
        if(btnStart)
        {
            btnStart.gameObject.SetActive(false);
        }

        if (btnReady)
        {
            btnReady.gameObject.SetActive(true);
        }
    }

    public void HideButtons()
    {
        if (btnReady)
        {
            btnReady.gameObject.SetActive(false);
        }

        if (btnStart)
        {
            btnStart.gameObject.SetActive(false);
        }
    }


    public void ChangeStatusButton(bool isReady)
    {
        // The notReady image is shown exactly when isReady is true.
        if (isReady)
        {
            notReady.gameObject.SetActive(true);
        }
        else
        {
            notReady.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Chỉ hide show nút ready
    /// </summary>
    public void SetActiveBtnReady(bool isActive)
    {
        btnReady.gameObject.SetActive(isActive);
    }

    public void SetInteractableBtnStart(bool isActive)
    {
        btnStart.interactable = isActive;
    }
}
