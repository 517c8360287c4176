/*
 * Runs one client's view of a multiplayer boat-race quiz room. It builds the boats and players
 * from data that the SailingData singleton carries into this scene, and moves player objects
 * between lobby chairs and boat seats as join, leave, captain and ready messages arrive from the
 * server. The local player's actions go to the server through UserSocketClient and
 * SailingSocketClient. Start wires the UI and must build the boats before OnLoadGame places
 * players, because seating looks boats up by index. A start-able message runs a countdown that
 * starts the race; questions and answers then change each boat's speed and score, and the end-game
 * message shows the result and closes the sailing socket.
 */
using Chat;
using DG.Tweening;
using Brirovel.Room;
using Brirovel.Common;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using Brirovel.ClientSocket;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Scene controller reached by other scripts through the static Instance, which Awake overwrites,
/// so the most recently awakened controller is the one they see.
/// </summary>
public class SailingGame : MonoBehaviour
{
    [Header("Camera")]
    [SerializeField] private Camera mainCamera;

    [Header("UIMain")]
    [SerializeField] private Toggle tglShowPlayerName;
    [SerializeField] private TextMeshProUGUI txtTimeCountdown;
    [SerializeField] private GameObject objCountdown;
    [SerializeField] private GameObject objPreparePlay;
    [SerializeField] private Button btnStart;
    [SerializeField] private SailingQuestionResult questionResult;
    
    [Header("RoomInfo")]
    [SerializeField] private GameObject objRoomInfo;
    [SerializeField] private GameObject objRoomPass;
    [SerializeField] private TextMeshProUGUI txtRoomName;
    [SerializeField] private TextMeshProUGUI txtRoomPass;

    [Header("Quit")]
    [SerializeField] private GameObject objConfirm;
    [SerializeField] private GameObject waitingPanel;
    [SerializeField] private Button btnQuitGame;
    [SerializeField] private Button btnClose;
    [SerializeField] private Button btnBack;
    [SerializeField] private Button btnConfirm;

    /// <summary>
    /// Lobby seats, indexed by the position index the server sends for players not in a boat; seat
    /// 0 is also where the room creator is placed on entry.
    /// </summary>
    [SerializeField] private List<SailingChair> _chairs;

    [Header("Player")]
    [SerializeField] private SailingPlayer sailingPlayerPrefabs;

    [Header("SailingCreateBoat")]
    [SerializeField] private SailingCreateBoat sailingCreateBoat;

    [Header("SailingCreateBoat")]
    [SerializeField] private SailingGameMiniMap sailingMiniMap;

    [Header("SailingQuestion")]
    [SerializeField] private SailingQuestion sailingQuestion;

    [Header("SailingRanking")]
    [SerializeField] private SailingRanking sailingRanking;

    [Header("UIDistance")]
    [SerializeField] public Transform UIDistance;

    [Header("SailingInvite")]
    [SerializeField] public SailingInvite sailingInvite;

    [Header("SailingResult")]
    [SerializeField] public SailingResult sailingResult;
    /// <summary>
    /// Every spawned player object; _playersOnLand and _playersOnBoat split the same objects by
    /// where they sit, and the join and leave handlers move a player from one list to the other.
    /// </summary>
    private List<SailingPlayer> _players = new List<SailingPlayer>();
    private List<SailingPlayer> _playersOnLand = new List<SailingPlayer>();
    private List<SailingPlayer> _playersOnBoat = new List<SailingPlayer>();
    private bool _isShowPlayerName = true;
    private int _numberPlayerAnswered;
    private List<SailingBoat> _boats;
    /// <summary>
    /// Holds the question with Index 0 when it arrives before the countdown ends; ShowFirstQuestion
    /// shows it after StartGame, and the ShowQuestion callback sets it back to null.
    /// </summary>
    private Brirovel.Common.DTO.SailingGameQuestionResponseDTO _firstQuestion;
    public bool IsShowPlayerName => _isShowPlayerName;

    public static SailingGame Instance;
    private SailingBoat _myBoat;

    private void Awake()
    {
        Instance = this;
        Singleton<SailingData>.Instance.IsCalledLoadScene = false;
    }
    private void Start()
    {
        btnQuitGame.onClick.AddListener(ShowPopupConfirm);
        btnClose.onClick.AddListener(HidePopupConfirm);
        btnBack.onClick.AddListener(HidePopupConfirm);
        btnConfirm.onClick.AddListener(OnClickConfirm);
        btnStart.onClick.AddListener(OnClickStart);
        tglShowPlayerName.onValueChanged.AddListener(delegate
        {
            OnChangeShowName(tglShowPlayerName.isOn);
        });

        // The start button stays hidden until IsCanStart, run on the room owner's client, finds
        // every boat ready.
        SetActiveStartButton(false);
        _playersOnLand.Clear();
        // Boats must exist before OnLoadGame runs, since status loading and player seating both
        // resolve boats through GetSailingBoat.
        OnLoadBoat();
        OnLoadGame();
    }

    private void OnLoadBoat()
    {
        // Boat count and seats per boat come from SailingData; Index is set to the list position,
        // which GetSailingBoat matches against parsed team ids and HandleReceiveAnswer uses
        // directly as an index into _boats.
        sailingCreateBoat.CreateBoats(Singleton<SailingData>.Instance.NumberBoat, Singleton<SailingData>.Instance.NumberSlotInBoat);
        _boats = sailingCreateBoat.Boats;
        for (int i = 0; i < _boats.Count; i++)
        {
            _boats[i].Index = i;
            // Ready buttons start disabled; they are enabled later only for the local captain of a
            // full boat.
            _boats[i].SetActiveBtnReady(false);
        }

        // Minimap avatars and the ranking need the finished boat list, so they are set up after
        // the loop.
        sailingMiniMap.CreateAvatars(_boats);
        sailingRanking.Init();
    }

    public void OnLoadGame()
    {
        // Boat statuses are applied before players are seated, so SetPlayerSitBoat can already see
        // IsReady and hide the exit button of a boat that is ready.
        ShowRoomInfo();
        OnLoadStatusBoat();
        OnPlayerCreateRoom();
        OnPlayerJoinRoom();
    }

    private void OnLoadStatusBoat()
    {
        // Statuses other than READY and NOT_READY leave IsReady unchanged; the list is cleared
        // afterwards so a later OnLoadGame call does not apply the same snapshot again.
        if (Singleton<SailingData>.Instance.ListSailingBoat != null)
        {
            for (int i = 0; i < Singleton<SailingData>.Instance.ListSailingBoat.Count; i++)
            {
                SailingGameBoat sailingGameBoat = Singleton<SailingData>.Instance.ListSailingBoat[i];
                SailingBoat sailingBoat = GetSailingBoat(sailingGameBoat.TeamIndex);
                if (sailingGameBoat.TeamStatus == TeamStatus.READY)
                {
                    sailingBoat.IsReady = true;
                }
                else if (sailingGameBoat.TeamStatus == TeamStatus.NOT_READY)
                {
                    sailingBoat.IsReady = false;
                }
            }
            Singleton<SailingData>.Instance.ListSailingBoat.Clear();
        }
    }
    private void OnPlayerCreateRoom()
    {
        // The creator path runs once: IsCreateRoom and KeyPlayer are consumed, and the creator is
        // placed alone on chair 0 with the owner key icon.
        if (Singleton<SailingData>.Instance.IsCreateRoom)
        {
            Singleton<SailingData>.Instance.IsCreateRoom = false;
            SailingData.SailingKeyPlayer sailingKeyPlayer = Singleton<SailingData>.Instance.KeyPlayer;
            InitPlayer(sailingKeyPlayer);
            Singleton<SailingData>.Instance.KeyPlayer = null;
        }
    }
    public void OnPlayerJoinRoom()
    {
        // The join path rebuilds every player from the server's list, then empties the list so the
        // same data is not applied twice.
        if (Singleton<SailingData>.Instance.IsJoinRoom)
        {
            Singleton<SailingData>.Instance.IsJoinRoom = false;
            InitPlayer(Singleton<SailingData>.Instance.ListSailingPlayer);
            Singleton<SailingData>.Instance.ListSailingPlayer.Clear();
        }
    }
    #region --- SEND REQUEST TO SERVER ---
    public void SendJoinBoatData(SailingBoat sailingBoat)
    {
        UserSocketClient.SendJoinTeamRequest(sailingBoat, RoomOptionParam.Instance.roomId);
    }
    public void SendLeaveBoatData(SailingBoat sailingBoat)
    {
        UserSocketClient.SendLeaveTeamRequest(sailingBoat, RoomOptionParam.Instance.roomId);
    }
    public void SendSwapCaptainData(string userId, string teamId)
    {
        UserSocketClient.SendSwapCaptainData(userId, teamId, RoomOptionParam.Instance.roomId);
    }
    public void SendInviteTeamData(string userId, string teamId)
    {
        UserSocketClient.SendInviteTeamData(userId, teamId, RoomOptionParam.Instance.roomId);
    }
    public void SendReadyData(SailingBoat sailingBoat)
    {
        // The team is identified by the boat's Index sent as a string, the same form
        // GetSailingBoat parses back.
        UserSocketClient.SendTeamReadyRequest(sailingBoat.Index.ToString(), RoomOptionParam.Instance.roomId);
    }
    /// <summary>
    /// Collects the user ids of players seated in boats only; players still on chairs are left out
    /// of the start request.
    /// </summary>
    public void SendStartGameData()
    {
        List<string> listUserIdReady = new List<string>();
        foreach (var player in _playersOnBoat)
        {
            listUserIdReady.Add(player.UserId);
        }
        UserSocketClient.SendStartGameRequest(Singleton<Config>.Instance.UserData.data.id, RoomOptionParam.Instance.roomId, listUserIdReady);
    }

    public void SendAnswerQuestion(Brirovel.Common.DTO.SailingGameQuestionResponseDTO question, string answer)
    {
        // The show-question button is switched off before sending; ShowQuestion switches it on
        // again when the next question is shown.
        sailingQuestion.SetStatusBtnShowQuestion(false);
        // Requires the local player to be seated in a boat, since GetTeamId reads
        // BoatSittingOn.Index; with no boat it throws instead of sending.
        string team = GetTeamId(Singleton<Config>.Instance.UserInfo.displayName).ToString();
        SailingSocketClient.SendAnswerRequest(question.QuestionId, answer, team, Singleton<Config>.Instance.UserInfo.displayName);
    }
    #endregion
    #region ---Socket Event---

    /// <summary>
    /// Acts only when the local display name is in the list: it shows the waiting panel, sends
    /// leave-room, resets the connection status and returns to the main game. Other names in the
    /// list cause nothing on this client.
    /// </summary>
    private void KickPlayerNotConnect(List<string> listDisplayName)
    {
        foreach (var displayName in listDisplayName)
        {
            if (displayName.Equals(Singleton<Config>.Instance.UserInfo.displayName))
            {
                ShowWaitingPanel();
                UserSocketClient.SendLeaveRoomRequest();
                Singleton<SailingData>.Instance.Connect = EnumStatus.NONE;
                RoomManager.Instance.GoBackToMainGame();
                RoomManager.Instance.PlayerDisconnect = true;
            }
        }
    }
    #endregion
    /// <summary>
    /// Coroutine that shows the result popup for waitTime seconds; after the popup closes,
    /// ChangeSpeedAllBoat resets the per-question score and recomputes each boat's speed.
    /// </summary>
    private IEnumerator ShowQuestionResult(bool isCorrect, int rewardScore, int teamScore, float waitTime)
    {
        questionResult.ChangeActiveStatusPopup(true);
        questionResult.Init(isCorrect, rewardScore, teamScore);
        yield return new WaitForSeconds(waitTime);
        questionResult.ChangeActiveStatusPopup(false);
        ChangeSpeedAllBoat();
    }
    /// <summary>
    /// Called when the countdown completes: the room panel is hidden, the camera is attached to the
    /// local boat, boats start moving, and ranking replaces the invite list.
    /// </summary>
    public void StartGame()
    {
        ShowBtnSendAnswer();
        HideRoomInfo();

        sailingMiniMap.StartGame();
        SetCamOnBoat();
        MoveAllBoat();
        sailingRanking.EnableShowing();
        sailingInvite.DisableShowing();
    }

    private void ShowFirstQuestion()
    {
        if(_firstQuestion != null)
        {
            ShowQuestion(_firstQuestion);
        }
    }
    /// <summary>
    /// Enables the answer button if any player in _players is marked captain; the loop does not
    /// check which player is local.
    /// </summary>
    private void ShowBtnSendAnswer()
    {
        foreach (var player in _players)
        {
            if (player.IsCaptain)
            {
                sailingQuestion.SetActiveButtonSend(true);
            }
        }
    }

    /// <summary>
    /// Each boat's score is reset and its start and join UI removed before it moves; rowers then
    /// switch to the sailing animation, while captains keep the flag animation.
    /// </summary>
    public void MoveAllBoat()
    {
        foreach (var boat in _boats)
        {
            boat.HideUIStart();
            boat.HideBtnJoinBoat();
            boat.ShowIconScore();
            boat.ResetScore();
            boat.Move();
        }
        SetAnimationSailing();
    }

    /// <summary>
    /// Stops every boat and puts the rowers back in the seated pose; captains are not changed.
    /// </summary>
    public void StopAllBoat()
    {
        foreach (var boat in _boats)
        {
            boat.Stop();
        }
        SetAnimationBoatSitting();
    }

    private void SetAnimationSailing()
    {
        foreach (var player in _players)
        {
            if (player.IsOnBoat && !player.IsCaptain)
            {
                player.SetAnimationPlayer(SalingAnimationName.SAILING);
            }
        }
    }

    private void SetAnimationBoatSitting()
    {
        foreach (var player in _players)
        {
            if (player.IsOnBoat && !player.IsCaptain)
            {
                player.SetAnimationPlayer(SalingAnimationName.BOAT_SITTING);
            }
        }
    }
    /// <summary>
    /// The camera is parented to the local player's boat so it follows that boat. If the local
    /// player is not seated, boat index 1 is used, which needs at least two boats in _boats.
    /// </summary>
    private void SetCamOnBoat()
    {
        var myPlayer = GetPlayer(Singleton<Config>.Instance.UserInfo.displayName);
        int myBoatIndex = 1;
        if(myPlayer.BoatSittingOn != null)
        {
            myBoatIndex = myPlayer.BoatSittingOn.Index;
            Debug.LogError("EDG Index Thuyen la: " + myBoatIndex);
        }
        mainCamera.transform.SetParent(_boats[myBoatIndex].transform);
    }

    public Camera GetMainCamera()
    {
        return mainCamera;
    }

    /// <summary>
    /// A boat that already holds NumberSlotInBoat players rejects the join with a notice and
    /// nothing else changes. Example with 4 seats: three seated, the fourth joins, the count
    /// reaches 4, the join button is hidden and the ready button shown, enabled only for the local
    /// player if they captain this boat.
    /// </summary>
    public void OnPlayerJoinBoat(string displayName, int posIndex, SailingBoat sailingBoat)
    {
        if (sailingBoat.Players.Count >= Singleton<SailingData>.Instance.NumberSlotInBoat)
        {
            Singleton<Notice>.Instance.Show("THÔNG BÁO", "Thuyền đã đủ người chơi. Vui lòng lên thuyền khác", "", "Đóng");
            return;
        }
        var player = GetPlayer(displayName);
        var boatPos = sailingBoat.GetPositon(posIndex);

        // Parenting to the seat and zeroing the local position and rotation puts the player
        // exactly at the seat's pose and lets them move with the boat.
        player.transform.SetParent(boatPos.transform);
        player.transform.localPosition = Vector3.zero;
        player.transform.localEulerAngles = Vector3.zero;
        player.SetIsOnBoat(true);
        player.BoatSittingOn = sailingBoat;
        sailingBoat.AddPlayer(player);
        if (sailingBoat.Players.Count == Singleton<SailingData>.Instance.NumberSlotInBoat)
        {
            sailingBoat.HideBtnJoinBoat();
            sailingBoat.ShowBtnReady();
            // This keyPlayer is the local player, found by display name, not the room owner that
            // GetKeyPlayer returns.
            var keyPlayer = GetPlayer(Singleton<Config>.Instance.UserInfo.displayName);
            if (keyPlayer != null)
            {
                if (keyPlayer.IsCaptain && keyPlayer.BoatSittingOn.Index == sailingBoat.Index)
                {
                    sailingBoat.SetActiveBtnReady(true);
                }
            }
        }

        // The captain seat faces 270 degrees, holds the flag instead of a paddle and waves it;
        // other seats row with a paddle.
        if (boatPos.IsCaptain) // has captain
        {
            player.SetFacingCamera(270);
            player.SetCaptian(true);
            player.HidePaddle();
            player.ShowFlag();
            player.SetAnimationPlayer(SalingAnimationName.FLAG_WAVING);
        }
        else
        {
            player.ShowPaddle();
            player.SetAnimationPlayer(SalingAnimationName.BOAT_SITTING);
        }
        // A player can sit in only one boat, so the local joiner loses all join buttons and gets
        // the exit button of the boat they joined.
        if (player.PlayerName.Equals(Singleton<Config>.Instance.UserInfo.displayName))
        {
            HideAllBtnJoinBoat();
            sailingBoat.ShowBtnExitBoat();
        }
        // Keeps the land and boat lists in step with where the player now sits.
        _playersOnBoat.Add(player);
        _playersOnLand.Remove(player);
    }

    /// <summary>
    /// Sends the player back to the chair at posIndex, takes them out of the boat, marks that boat
    /// not ready and, when the server names a new captain, seats that player at the captain
    /// position.
    /// </summary>
    public void OnPlayerLeftBoat(string displayName, int posIndex, string captainName, SailingBoat sailingBoat)
    {
        var player = GetPlayer(displayName);
        var chair = _chairs[posIndex];

        player.transform.SetParent(chair.SittingPos);
        player.transform.localPosition = Vector3.zero;
        player.transform.localEulerAngles = Vector3.zero;

        sailingBoat.Players.Remove(player);
        // Unity's object-to-bool test, true only while the player has a boat that has not been
        // destroyed.
        if (player.BoatSittingOn)
        {
            player.BoatSittingOn.RemovePlayer(player);
            player.BoatSittingOn.IsReady = false;
            player.BoatSittingOn = null;

            //check đủ điều kiện để start
            if (GetKeyPlayer().PlayerName.Equals(Singleton<Config>.Instance.UserInfo.displayName))
            {
                IsCanStart();
            };
        }
        // Once the boat is no longer full its ready UI is removed and it offers the join button
        // again.
        if (sailingBoat.Players.Count != Singleton<SailingData>.Instance.NumberSlotInBoat)
        {
            sailingBoat.HideBtnReady();
            sailingBoat.SetActiveBtnReady(false);
            sailingBoat.ShowBtnJoinBoat();
        }
        // A non-empty captainName means the server gave this boat a new captain, who is moved to
        // seat 0 by SwapCaptain.
        if (!captainName.Equals(""))
        {
            Debug.LogError("EDG OnPlayerLeftBoat captainName:" + captainName);
            SwapCaptain(captainName, sailingBoat);
        }
        // IsCaptain still holds the leaving player's boat role at this point; a captain is turned
        // to face 90 degrees for the chair and loses the flag, a rower loses the paddle.
        if (player.IsCaptain) // has captain
        {
            player.SetFacingCamera(90);
            player.SetCaptian(false);
            player.HideFlag();
        }
        else
        {
            player.HidePaddle();
        }
        player.SetAnimationPlayer(SalingAnimationName.CHAIR_SITTING);
        if (player.PlayerName.Equals(Singleton<Config>.Instance.UserInfo.displayName))
        {
            ShowAllBtnJoinBoat();
            sailingBoat.HideBtnExitBoat();
        }
        player.SetIsOnBoat(false);
        _playersOnBoat.Remove(player);
        _playersOnLand.Add(player);
    }

    /// <summary>
    /// Moves the named player onto position 0, the captain seat, and gives them captain pose, flag
    /// and animation; lists and boat membership are not changed here.
    /// </summary>
    private void SwapCaptain(string captainName, SailingBoat boat)
    {
        Debug.LogError("EDG SwapCaptain captainName: " + captainName);
        var player = GetPlayer(captainName);
        Debug.LogError("EDG SwapCaptain Player: " + player.PlayerName);
        var playerOnBoatPos = boat.GetPositon(0);

        player.transform.SetParent(playerOnBoatPos.transform);
        player.transform.localPosition = Vector3.zero;
        player.transform.localEulerAngles = Vector3.zero;

        player.SetFacingCamera(270);
        player.SetCaptian(true);
        player.HidePaddle();
        player.ShowFlag();
        player.SetAnimationPlayer(SalingAnimationName.FLAG_WAVING);
    }

    /// <summary>
    /// Full rebuild used on room entry and on every leave-room message: all player objects are
    /// destroyed, chairs freed and boat membership cleared before recreating. A TeamId of "-1"
    /// means the player sits on a chair; any other value is a boat index that GetSailingBoat
    /// parses.
    /// </summary>
    public void InitPlayer(List<SailingGamePlayer> sailingPlayer)
    {
        ClearPlayer();
        ClearChair();
        ResetAllBtnReady();
        for (int i = 0; i < sailingPlayer.Count; i++)
        {
            var playerSocket = sailingPlayer[i];
            if (playerSocket.TeamId.Equals("-1"))
            {
                InitPlayerSitChair(playerSocket);
            }
            else
            {
                InitPlayerSitBoat(playerSocket);
            }
        }
    }

    /// <summary>
    /// Overload for the room creator: a single player placed on chair 0 with both the local icon
    /// and the owner key.
    /// </summary>
    private void InitPlayer(SailingData.SailingKeyPlayer sailingKeyPlayer)
    {
        var chair = _chairs[0];

        var playerObj = Instantiate(sailingPlayerPrefabs, chair.SittingPos);
        playerObj.Init(sailingKeyPlayer.CharacterIndex, sailingKeyPlayer.DisplayName, sailingKeyPlayer.UserID);

        playerObj.SetMineIcon();
        playerObj.SetIconKey();
        _playersOnLand.Add(playerObj);
        _players.Add(playerObj);
        CheckShowInfoPlayer(playerObj);
    }

    private void InitPlayerSitChair(SailingGamePlayer playerSocket)
    {
        // PositionIndex selects the chair directly, so it must lie within the _chairs list.
        var chair = _chairs[playerSocket.PositionIndex];

        var playerObj = Instantiate(sailingPlayerPrefabs, chair.SittingPos);
        _playersOnLand.Add(playerObj);
        _players.Add(playerObj);
        SetValuePlayer(playerObj, playerSocket);
    }

    /// <summary>
    /// Spawns the player under the server's seat in the server's boat, then applies identity and
    /// seating state in that order, since seating compares the player's name set by SetValuePlayer.
    /// </summary>
    private void InitPlayerSitBoat(SailingGamePlayer playerSocket)
    {
        var boat = GetSailingBoat(playerSocket.TeamId);
        var boatPos = boat.GetPositon(playerSocket.PositionIndex);

        var playerObj = Instantiate(sailingPlayerPrefabs, boatPos.transform);
        _players.Add(playerObj);
        _playersOnBoat.Add(playerObj);
        SetValuePlayer(playerObj, playerSocket);
        SetPlayerSitBoat(playerObj, playerSocket, boat, boatPos);
    }
    /// <summary>
    /// Applied after a captain swap: every listed team member is re-seated at the position the
    /// server gives and gets captain or rower visuals from the server's IsCaptain. The local
    /// player's ready button is enabled only if they are now captain, and disabled if not.
    /// </summary>
    private void LoadPlayerInBoat(List<SailingGamePlayer> playersSocket)
    {
        foreach (var playerSocket in playersSocket)
        {
            var boat = GetSailingBoat(playerSocket.TeamId);
            var boatPos = boat.GetPositon(playerSocket.PositionIndex);
            var player = GetPlayer(playerSocket.UserName);
            player.transform.SetParent(boatPos.transform);
            player.transform.localPosition = Vector3.zero;
            player.transform.localEulerAngles = Vector3.zero;
            player.SetCaptian(playerSocket.IsCaptain);
            if (player.IsCaptain)
            {
                player.UpdatePopupDetail(player);
                player.SetFacingCamera(270);
                player.HidePaddle();
                player.ShowFlag();
                player.SetAnimationPlayer(SalingAnimationName.FLAG_WAVING);

                if (player.PlayerName.Equals(Singleton<Config>.Instance.UserInfo.displayName))
                {
                    boat.SetActiveBtnReady(true);
                }
            }
            else
            {
                if (player.PlayerName.Equals(Singleton<Config>.Instance.UserInfo.displayName))
                {
                    boat.SetActiveBtnReady(false);
                }

                player.SetFacingCamera(90);
                player.HideFlag();
                player.ShowPaddle();
                player.SetAnimationPlayer(SalingAnimationName.BOAT_SITTING);
            }
        }
    }
    /// <summary>
    /// The local icon uses a case-insensitive name match, while the owner key needs an exact match
    /// with RoomOwner.
    /// </summary>
    private void SetValuePlayer(SailingPlayer player, SailingGamePlayer playerSocket)
    {
        player.Init(playerSocket.CharacterIndex, playerSocket.UserName, playerSocket.UserId);
        if (playerSocket.UserName.ToUpper().Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()))
        {
            player.SetMineIcon();
        }

        if (playerSocket.UserName.Equals(Singleton<SailingData>.Instance.RoomOwner))
        {
            player.SetIconKey();
        }
        CheckShowInfoPlayer(player);
    }

    /// <summary>
    /// Seats a restored player and rebuilds boat UI. The ready button is offered only while the
    /// room info panel is visible, which StartGame hides, so a full boat gains no ready button once
    /// the race has started. A boat that is already ready hides the exit button.
    /// </summary>
    private void SetPlayerSitBoat(SailingPlayer player, SailingGamePlayer playerSocket,
        SailingBoat boat, SailingBoatPosition posBoat)
    {
        player.SetIsOnBoat(true);
        player.BoatSittingOn = boat;
        player.SetCaptian(playerSocket.IsCaptain);
        boat.AddPlayer(player);
        if (player.PlayerName.Equals(Singleton<Config>.Instance.UserInfo.displayName))
        {
            HideAllBtnJoinBoat();
            boat.ShowBtnExitBoat();
        }
        if (boat.Players.Count == Singleton<SailingData>.Instance.NumberSlotInBoat)
        {
            if (GetObjRoomInfo())
            {
                boat.ShowBtnReady();
                var keyPlayer = GetPlayer(Singleton<Config>.Instance.UserInfo.displayName);
                if (keyPlayer != null)
                {
                    if (keyPlayer.IsCaptain && keyPlayer.BoatSittingOn.Index == boat.Index)
                    {
                        boat.SetActiveBtnReady(true);
                    }
                }
            }
            boat.HideBtnJoinBoat();
            if (boat.IsReady)
            {
                boat.HideBtnExitBoat();
            }
        }
        if (posBoat.IsCaptain) // has captain
        {
            player.SetFacingCamera(270);
            player.SetCaptian(true);
            player.ShowFlag();
            player.SetAnimationPlayer(SalingAnimationName.FLAG_WAVING);
        }
        else
        {
            player.ShowPaddle();
            player.SetAnimationPlayer(SalingAnimationName.BOAT_SITTING);
        }
    }
    private void SetPlayerSitOnChair(SailingChair sailingChair, string playerName)
    {
        sailingChair.PlayerName = playerName;
        sailingChair.IsAvailable = false;
    }
    /// <summary>
    /// Frees the first chair holding that name; a name on no chair leaves every chair unchanged.
    /// </summary>
    private void SetPlayerLeftChair(string playerName)
    {
        var chair = _chairs.Find(x => x.PlayerName == playerName);
        if (chair != null)
        {
            chair.PlayerName = string.Empty;
            chair.IsAvailable = true;
        }
    }

    private void SetPlayerSitOnBoat(SailingBoatPosition sittingPosBoat, string playerName)
    {
        sittingPosBoat.PlayerName = playerName;
        sittingPosBoat.IsAvailable = false;
    }
    private void SetPlayerLeftBoat(SailingBoat sailingBoat, string playerName)
    {
        sailingBoat.SetPosSitingUnAvailable(playerName);
    }

    private void SetActiveStartButton(bool active)
    {
        btnStart.gameObject.SetActive(active);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, but the lists are cleared at once, so later
    /// lookups in the same frame no longer find the old players.
    /// </summary>
    private void ClearPlayer()
    {
        foreach (var player in _players)
        {
            Destroy(player.gameObject);
        }

        foreach (var boat in _boats)
        {
            boat.ClearAllPlayers();
        }
        _players.Clear();
        _playersOnBoat.Clear();
        _playersOnLand.Clear();
    }

    /// <summary>
    /// Only availability is reset; the PlayerName each chair holds is left as it was.
    /// </summary>
    private void ClearChair()
    {
        foreach (var chair in _chairs)
        {
            chair.IsAvailable = true;
        }
    }

    /// <summary>
    /// Returns the first free chair in list order, or null when every chair is taken.
    /// </summary>
    private SailingChair GetMinPosAvailable()
    {
        foreach (var chair in _chairs)
        {
            if (chair.IsAvailable)
            {
                return chair;
            }
        }

        return null;
    }

    /// <summary>
    /// Case-insensitive match by comparing upper-cased names; returns the first match, or null when
    /// no player has that name, so callers that dereference the result need the player to exist.
    /// </summary>
    public SailingPlayer GetPlayer(string playerName)
    {
        foreach (var player in _players)
        {
            if (player.PlayerName.ToUpper().Equals(playerName.ToUpper()))
            {
                return player;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first player flagged as room owner, or null when none is.
    /// </summary>
    public SailingPlayer GetKeyPlayer()
    {
        foreach (var player in _players)
        {
            if (player.IsRoomOwner)
            {
                return player;
            }
        }

        return null;
    }
    private SailingPlayer GetPlayerOnLand(string playerName)
    {
        foreach (var player in _playersOnLand)
        {
            if (player.PlayerName.ToUpper().Equals(playerName.ToUpper()))
            {
                return player;
            }
        }

        return null;
    }

    private SailingPlayer GetPlayerOnBoat(string playerName)
    {
        foreach (var player in _playersOnBoat)
        {
            if (player.PlayerName.ToUpper().Equals(playerName.ToUpper()))
            {
                return player;
            }
        }

        return null;
    }
    public List<SailingBoat> Boats => _boats;
    public List<SailingPlayer> PlayerInBoats => _playersOnBoat;
    /// <summary>
    /// The team id must be a numeric string or int.Parse throws FormatException; an id that matches
    /// no boat, such as "-1", returns null.
    /// </summary>
    public SailingBoat GetSailingBoat(string teamId)
    {
        int teamIdInt = int.Parse(teamId);
        foreach (var boat in _boats)
        {
            if (boat.Index == teamIdInt)
            {
                return boat;
            }
        }

        return null;
    }
    /// <summary>
    /// Throws if the named player is unknown or not on a boat, since both GetPlayer and
    /// BoatSittingOn may be null.
    /// </summary>
    private int GetTeamId(string userName)
    {
        return GetPlayer(userName).BoatSittingOn.Index;
    }
    /// <summary>
    /// Besides the ready UI, this empties each boat's Players list, so boat membership restarts
    /// from zero during a rebuild.
    /// </summary>
    private void ResetAllBtnReady()
    {
        foreach (var boat in _boats)
        {
            boat.SetActiveBtnReady(false);
            boat.HideBtnReady();
            boat.Players.Clear();
        }
    }
    /// <summary>
    /// True while the room info panel is shown, which in this controller means the lobby phase
    /// before StartGame.
    /// </summary>
    public bool GetObjRoomInfo()
    {
        return objRoomInfo.activeInHierarchy;
    }

    /// <summary>
    /// Tweens a value linearly from TIME_START_COUNTDOWN to TIME_END_COUNTDOWN over TIME_COUNTDOWN
    /// seconds and shows it truncated, so 2.7 displays as 2. On completion the race starts before
    /// the held first question is shown.
    /// </summary>
    public void StartCountdown()
    {
        objCountdown.SetActive(true);
        DOVirtual.Float(SailingConfig.TIME_START_COUNTDOWN, SailingConfig.TIME_END_COUNTDOWN,
            SailingConfig.TIME_COUNTDOWN, delegate(float time)
            {
                txtTimeCountdown.text = ((int)time).ToString();
            }).SetEase(Ease.Linear).OnComplete(delegate
        {
            objCountdown.SetActive(false);
            StartGame();
            ShowFirstQuestion();
        }
        );
    }

    /// <summary>
    /// Only the room owner's client requests questions, and only while the connection status is
    /// SUCCESS; otherwise this client shows a disconnect notice.
    /// </summary>
    private void CheckCanStartGame()
    {
        if (Singleton<SailingData>.Instance.Connect == EnumStatus.SUCCESS)
        {
            var keyPlayer = GetKeyPlayer();
            if (Singleton<Config>.Instance.UserInfo.displayName.ToUpper().Equals(keyPlayer.PlayerName.ToUpper()))
            {
                SailingSocketClient.SendRequestQuestion();
            }
        }
        else
        {
            Singleton<Notice>.Instance.Show("THÔNG BÁO", "Bạn đã mất kết nối với trò chơi", "", "Đóng");
        }
    }
    /// <summary>
    /// Accepting sends a join request for the inviting team's boat; declining does nothing.
    /// </summary>
    private void ShowPopupInviteTeam(InviteTeamResponse inviteTeamResponse)
    {
        Singleton<Notice>.Instance.Show("THÔNG BÁO", "Người chơi <color=yellow>" + inviteTeamResponse.SenderUserName + "</color> mời bạn lên thuyền",
            "Đồng ý",
            "Từ chối",
            () => OnClickAcceptInviteTeam(inviteTeamResponse.TeamId),
            () => { },
            false);
    }

    /// <summary>
    /// The question appears after TIME_SHOW_QUESTION seconds; the final true makes the delay ignore
    /// Time.timeScale. Clearing _firstQuestion inside the callback keeps the first question from
    /// being shown again.
    /// </summary>
    public void ShowQuestion(SailingGameQuestionResponseDTO question)
    {
        DOVirtual.DelayedCall(SailingConfig.TIME_SHOW_QUESTION, delegate
        {
            sailingQuestion.ShowQuestion(question);
            sailingQuestion.SetStatusBtnShowQuestion(true);
            _firstQuestion = null;
        }, true);
    }

    public void ShowRoomInfo()
    {
        objRoomInfo.SetActive(true);
        // The password line is hidden for a null or empty password; nothing here shows it again.
        if (RoomOptionParam.Instance.roomPass == null || RoomOptionParam.Instance.roomPass.Equals(""))
        {
            objRoomPass.SetActive(false);
        }
        txtRoomName.text = RoomOptionParam.Instance.roomName;
        txtRoomPass.text = RoomOptionParam.Instance.roomPass;
    }

    public void ShowPopupConfirm()
    {
        objConfirm.SetActive(true);
    }

    private void ShowWaitingPanel()
    {
        waitingPanel.SetActive(true);
    }

    /// <summary>
    /// Only boats that are not full get their join button back.
    /// </summary>
    private void ShowAllBtnJoinBoat()
    {
        foreach (var boat in _boats)
        {
            if (boat.Players.Count != Singleton<SailingData>.Instance.NumberSlotInBoat)
            {
                boat.ShowBtnJoinBoat();
            }
        }
    }
    public void SetPreparePlay(bool isOpen)
    {
        objPreparePlay.SetActive(isOpen);
    }
    private void HideRoomInfo()
    {
        objRoomInfo.SetActive(false);
    }
    private void HidePopupConfirm()
    {
        objConfirm.SetActive(false);
    }

    private void HideAllBtnJoinBoat()
    {
        foreach (var boat in _boats)
        {
            boat.HideBtnJoinBoat();
        }
    }

    /// <summary>
    /// Applies the current name-visibility setting to a newly created player.
    /// </summary>
    private void CheckShowInfoPlayer(SailingPlayer player)
    {
        if (_isShowPlayerName)
        {
            player.ShowInfoPlayer();
        }
        else
        {
            player.HideInfoPlayer();
        }
    }
    /// <summary>
    /// The flag is set only inside the loop, so with no players the stored setting keeps its old
    /// value while the toggle changes.
    /// </summary>
    public void OnChangeShowName(bool isShow)
    {
        foreach (var player in _players)
        {
            if (isShow)
            {
                player.ShowInfoPlayer();
                _isShowPlayerName = isShow;
            }
            else
            {
                player.HideInfoPlayer();
                _isShowPlayerName = isShow;
            }
        }
    }
    /// <summary>
    /// Affects only the local player's own boat: once it is ready the exit button is hidden, and
    /// when it is no longer ready the exit button returns.
    /// </summary>
    private void ChangeShowBtnReady(SailingBoat boat)
    {
        if (boat.IsReady)
        {
            foreach (var sailingPlayer in boat.Players)
            {
                if (sailingPlayer.PlayerName.ToUpper().Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()))
                {
                    boat.HideBtnExitBoat();
                }
            }
        }
        else
        {
            foreach (var sailingPlayer in boat.Players)
            {
                if (sailingPlayer.PlayerName.ToUpper().Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()))
                {
                    boat.ShowBtnExitBoat();
                }
            }
        }
    }

    public void HideName()
    {
        foreach (var player in _players)
        {
            player.HideInfoPlayer();
        }
    }

    /// <summary>
    /// The button is hidden before sending, so it cannot be pressed again while the start request
    /// is pending.
    /// </summary>
    private void OnClickStart()
    {
        SetActiveStartButton(false);
        SendStartGameData();
    }

    /// <summary>
    /// Leaves the room and returns to the main game; unlike the kick path it also resets the room
    /// options.
    /// </summary>
    public void OnClickConfirm()
    {
        ShowWaitingPanel();
        UserSocketClient.SendLeaveRoomRequest();
        Singleton<SailingData>.Instance.Connect = EnumStatus.NONE;
        RoomOptionParam.Instance.ResetRoomOptions();
        RoomManager.Instance.GoBackToMainGame();
    }

    private void OnClickAcceptInviteTeam(string teamId)
    {
        var boat = GetSailingBoat(teamId);
        SendJoinBoatData(boat);
    }

    /// <summary>
    /// True only when every boat is ready, and true as well when there are no boats; it also shows
    /// or hides the start button to match its result.
    /// </summary>
    public bool IsCanStart()
    {
        foreach (var boat in _boats)
        {
            if (!boat.IsReady)
            {
                SetActiveStartButton(false);
                return false;
            }
        }
        SetActiveStartButton(true);
        return true;
    }

    /// <summary>
    /// Clicking oneself does nothing; otherwise the captain swap targets the local player's current
    /// boat, so the local player must be seated.
    /// </summary>
    public void OnClickSwapCaptain(string userID)
    {
        if (userID.Equals(Singleton<Config>.Instance.UserData.data.id))
        {
            return;
        }
        int teamId = GetTeamId(Singleton<Config>.Instance.UserInfo.displayName);
        SendSwapCaptainData(userID, teamId.ToString());
    }
    /// <summary>
    /// Same self check and team lookup as the captain swap, sending an invite to the local player's
    /// boat.
    /// </summary>
    public void OnClickInviteBoat(string userID)
    {
        if (userID.Equals(Singleton<Config>.Instance.UserData.data.id))
        {
            return;
        }
        int teamId = GetTeamId(Singleton<Config>.Instance.UserInfo.displayName);
        SendInviteTeamData(userID, teamId.ToString());
    }

    /// <summary>
    /// ScorePerQuestion is zeroed before ChangeSpeedBoat recomputes the speed, so each boat's speed
    /// from the last answer is cleared for the next question.
    /// </summary>
    public void ChangeSpeedAllBoat() 
    {
        foreach (var boat in _boats)
        {
            boat.ScorePerQuestion = 0;
            boat.ChangeSpeedBoat();
        }
    }
    #region --- RESPONSE FROM SERVER ---

    /// <summary>
    /// An empty RoomOwnerName keeps the current owner; the player list is then rebuilt in full from
    /// the server's users.
    /// </summary>
    public void HandleLeaveRoomResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG HandleLeaveRoomResponse data: " + messageObj.Data);
        var leaveRoomResponse = JsonConvert.DeserializeObject<LeaveRoomSailingResponse>(messageObj.Data.ToString());
        if (!leaveRoomResponse.RoomOwnerName.Equals(""))
        {
            Singleton<SailingData>.Instance.RoomOwner = leaveRoomResponse.RoomOwnerName;
        }        
        InitPlayer(leaveRoomResponse.listUsers);
    }
    /// <summary>
    /// On success the boat is found from TeamId; if the joiner is this client's chat user, team
    /// chat opens with the room and team ids. A failure is shown only to the player who asked to
    /// join.
    /// </summary>
    public void HandleJoinTeamResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG HandleJoinTeamResponse data: " + messageObj.Data);
        var joinTeamResponse = JsonConvert.DeserializeObject<JoinTeamResponse>(messageObj.Data.ToString());
        if (joinTeamResponse.IsSuccess)
        {
            var boat = GetSailingBoat(joinTeamResponse.TeamId);
            if (ChatHandle.Instance)
            {
                if (ChatHandle.Instance.GetName() == joinTeamResponse.UserName)
                {
                    Singleton<ChatData>.Instance.RoomId = joinTeamResponse.RoomId;
                    Singleton<ChatData>.Instance.TeamId = joinTeamResponse.TeamId;
                    ChatHandle.Instance.OpenTeamChatTab(true);
                }
            }     

            OnPlayerJoinBoat(joinTeamResponse.UserName, joinTeamResponse.PositionIndex, boat);
            // The player is looked up again after seating so their detail popup reflects the new
            // boat.
            var player = GetPlayer(joinTeamResponse.UserName);
            player.UpdatePopupDetail(player);
        }
        else
        {
            if (joinTeamResponse.UserName.ToUpper().Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()))
            {
                var msg = Singleton<SailingData>.Instance.HandleMessageCode(joinTeamResponse.Message);
                Singleton<Notice>.Instance.Show("THÔNG BÁO", msg, "", "Đóng");
            }
        }
    }

    /// <summary>
    /// Shows the server's failure message and ignores successful responses.
    /// </summary>
    public void RejectJoinTeamResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG HandleJoinTeamResponse data: " + messageObj.Data);
        var joinTeamResponse = JsonConvert.DeserializeObject<JoinTeamResponse>(messageObj.Data.ToString());
        if (!joinTeamResponse.IsSuccess)
        {
            var msg = Singleton<SailingData>.Instance.HandleMessageCode(joinTeamResponse.Message);
            Singleton<Notice>.Instance.Show("THÔNG BÁO", msg, "", "Đóng");
        }
    }
    /// <summary>
    /// The player is seated back on a chair before team chat is reset for the leaver, and their
    /// detail popup is then refreshed.
    /// </summary>
    public void HandleLeaveTeamResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG HandleLeaveTeamResponse data: " + messageObj.Data);
        var leaveTeamResponse = JsonConvert.DeserializeObject<LeaveTeamResponse>(messageObj.Data.ToString());
        var boat = GetSailingBoat(leaveTeamResponse.TeamId);
        OnPlayerLeftBoat(leaveTeamResponse.UserName, leaveTeamResponse.PositionIndex, leaveTeamResponse.CaptainName, boat);
        if (ChatHandle.Instance)
        {
            if (ChatHandle.Instance.GetName() == leaveTeamResponse.UserName)
            {
                Singleton<ChatData>.Instance.TeamId = string.Empty;
                ChatHandle.Instance.ResetTeamChat();
                ChatHandle.Instance.OpenTeamChatTab(false);
            }
        }
        var player = GetPlayer(leaveTeamResponse.UserName);
        player.UpdatePopupDetail(player);
    }

    /// <summary>
    /// The response lists every member of the team, so the whole boat is re-seated with the new
    /// captain.
    /// </summary>
    public void HandleSwapCaptain(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG HandleSwapCaptain data: " + messageObj.Data);
        var swapCaptainTeamResponse = JsonConvert.DeserializeObject<InviteCaptainTeamResponse>(messageObj.Data.ToString());
        LoadPlayerInBoat(swapCaptainTeamResponse.listUserInTeam);
    }

    public void HandleInviteTeamResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG HandleInviteTeamResponse data: " + messageObj.Data);
        var inviteTeamResponse = JsonConvert.DeserializeObject<InviteTeamResponse>(messageObj.Data.ToString());
        ShowPopupInviteTeam(inviteTeamResponse);
    }

    /// <summary>
    /// Each known decline outcome gets its own message, and any other value keeps the default. The
    /// notification appears for every outcome except ACCEPT and NONE, while the invite list item is
    /// updated for every outcome.
    /// </summary>
    public void HandleInviteRoomResultResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("HandleInviteRoomResultResponse" + messageObj.Data);
        var declineInviteRoom = JsonConvert.DeserializeObject<DeclineInviteRoom>(messageObj.Data.ToString());
        string message = "Không xác định";
        switch (declineInviteRoom.ResponseInvite)
        {
            case ResponseInvite.OFFLINE: message = "<color=yellow>" + declineInviteRoom.ReceiverName + "</color> đang không trực tuyến"; break;
            case ResponseInvite.FREE: message = "<color=yellow>" + declineInviteRoom.ReceiverName + "</color> từ chối vào phòng"; break;
            case ResponseInvite.IN_SAME_ROOM: message = "<color=yellow>" + declineInviteRoom.ReceiverName + "</color> đã ở trong phòng"; break;
            case ResponseInvite.IN_ANOTHER_ROOM: message = "<color=yellow>" + declineInviteRoom.ReceiverName + "</color> đang trong phòng khác"; break;
        }

        if (declineInviteRoom.ResponseInvite != ResponseInvite.ACCEPT && declineInviteRoom.ResponseInvite != ResponseInvite.NONE)
        {
            Brirovel.Room.InviteResponseNotification.Instance.SetTextResponseInvite(message);
        }

        sailingInvite.UpdateItem(declineInviteRoom.ReceiverName, declineInviteRoom.ResponseInvite);
    }

    /// <summary>
    /// The boat's ready flag comes from the server, the local exit button follows it, and only the
    /// room owner re-evaluates the start button.
    /// </summary>
    public void HandleChangeReadyResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG HandleChangeReadyResponse data: " + messageObj.Data);
        var changeStatusTeamResponse = JsonConvert.DeserializeObject<ChangeStatusTeamResponse>(messageObj.Data.ToString());
        var boat = GetSailingBoat(changeStatusTeamResponse.TeamId);
        boat.IsReady = changeStatusTeamResponse.IsReady;
        ChangeShowBtnReady(boat);

        if (GetKeyPlayer().PlayerName.Equals(Singleton<Config>.Instance.UserInfo.displayName))
        {
            IsCanStart();
        }
    }

    /// <summary>
    /// The question with Index 0 is held until the countdown ends; any later question is shown
    /// after the usual delay.
    /// </summary>
    public void HandleReceiveQuestion(SocketMessage messageObj)
    {
        Debug.LogError("EDG HandleReceiveQuestion data: " + messageObj.Data);
        var sailingGameQuestionResponse = JsonConvert.DeserializeObject<Brirovel.Common.DTO.SailingGameQuestionResponseDTO>(messageObj.Data.ToString());
        if (sailingGameQuestionResponse.Index == 0)
        {
            _firstQuestion = sailingGameQuestionResponse;
            return;
        }
        ShowQuestion(sailingGameQuestionResponse);
    }

    /// <summary>
    /// Ends the question timer and hides the question, then sets each boat's speed from this
    /// question's score and its total score; boatInfo.Index is used directly as an index into
    /// _boats. A TeamIndex of 0 or more shows the result popup with that boat's new total; a
    /// negative index skips the popup and only resets speeds after the same delay.
    /// </summary>
    public void HandleReceiveAnswer(SocketMessage messageObj)
    {
        Debug.LogError("EDG HandleReceiveAnswer data: " + messageObj.Data);
        var sailingGameAnswerResponse = JsonConvert.DeserializeObject<Brirovel.Common.DTO.SailingGameAnswerResponseDTO>(messageObj.Data.ToString());
        sailingQuestion.EndTimer();
        sailingQuestion.SetStatusObjQuestion(false);
        foreach (var boatInfo in sailingGameAnswerResponse.listBoats)
        {
            _boats[boatInfo.Index].SetSpeedMove(boatInfo.ScoreForThisQuestion);
            _boats[boatInfo.Index].SetScore(boatInfo.Score);
        }
        if (sailingGameAnswerResponse.TeamIndex >= 0)
        {
            SailingBoat winTeam = _boats[sailingGameAnswerResponse.TeamIndex];
            StartCoroutine(ShowQuestionResult(sailingGameAnswerResponse.IsCorrect, sailingGameAnswerResponse.RewardScore, winTeam.GetScore(), SailingConfig.TIME_SHOW_QUESTION_RESULT));
        }
        else
        {
            DOVirtual.DelayedCall(SailingConfig.TIME_SHOW_QUESTION_RESULT, delegate
            {
                ChangeSpeedAllBoat();
            }, true);
        }
    }

    /// <summary>
    /// A seated local player gets the result panel for their own boat, and an unseated one gets the
    /// final ranking with an exit button, both after TIME_SHOW_RESULT. If the local player is not
    /// found, no end screen is shown. The socket is closed at once, before either delayed screen
    /// appears.
    /// </summary>
    public void HandleEndGameResponse(SocketMessage messageObj)
    {
        Debug.LogError("EDG HandleEndGameResponse data: " + messageObj.Data);
        var endGameResponse = JsonConvert.DeserializeObject<Brirovel.Common.DTO.SailingGameResponseScoreBoardDTO>(messageObj.Data.ToString());
        sailingQuestion.SetStatusObjQuestion(false);
        var myplayer = GetPlayer(Singleton<Config>.Instance.UserInfo.displayName);
        if (myplayer != null)
        {
            if (myplayer.BoatSittingOn != null)
            {
                var myTeam = endGameResponse.listBoats.Find(x => x.Index == myplayer.BoatSittingOn.Index);
                DOVirtual.DelayedCall(SailingConfig.TIME_SHOW_RESULT, delegate
                {
                    StopAllBoat();
                    UIDistance.gameObject.SetActive(false);
                    sailingResult.gameObject.SetActive(true);
                    sailingResult.Init(myTeam);
                }, true);
            }
            else
            {
                DOVirtual.DelayedCall(SailingConfig.TIME_SHOW_RESULT, delegate
                {
                    StopAllBoat();
                    sailingRanking.UpdateValue(endGameResponse.listBoats);
                    sailingRanking.ShowBtnExitRoom();
                }, true);
            }
        }
        SailingSocketClient.CloseSocket();
    }

    /// <summary>
    /// Refreshes the ranking with the server's current boat list.
    /// </summary>
    public void HandleScoreBoardResponse(SocketMessage messageObj)
    {
        Debug.LogError("EDG HandleScoreBoardResponse data: " + messageObj.Data);
        var scoreBoardResponse = JsonConvert.DeserializeObject<Brirovel.Common.DTO.SailingGameResponseScoreBoardDTO>(messageObj.Data.ToString());
        sailingRanking.UpdateValue(scoreBoardResponse.listBoats);
    }

    /// <summary>
    /// Fills the invite panel with the friend list the server sends.
    /// </summary>
    public void HandleGetListFriendResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG HandleGetListFriendResponse data: " + messageObj.Data);
        var listFriendsResponseToClient = JsonConvert.DeserializeObject<ListFriendsResponseToClient>(messageObj.Data.ToString());
        sailingInvite.Init(listFriendsResponseToClient.ListFriendsUser);
    }

    /// <summary>
    /// Any not-connected user who is this client is sent back to the main game, then the prepare
    /// panel is hidden and the countdown starts.
    /// </summary>
    public void HandleStartAbleResponse(SocketMessage messageObj)
    {
        Debug.LogError("EDG HandleStartAbleRespone data: " + messageObj.Data);
        var startableResponseDTO = JsonConvert.DeserializeObject<Brirovel.Common.DTO.StartableResponseDTO>(messageObj.Data.ToString());
        var userNotConnected = startableResponseDTO.UsersNotConnected;
        var userConnected = startableResponseDTO.UsersConnected;
        KickPlayerNotConnect(userNotConnected);
        SetPreparePlay(false);
        StartCountdown();
    }
    #endregion

    public void Update()
    {
    }
}
