/*
 * Runs the online math-battle scene: it renders the room's players, tracks ready state and the
 * start button, and drives the question balloons, answer input, timer and ranking. Socket handlers
 * reach it through the static Instance set in Awake. Start wires the buttons and hides the in-game
 * UI, then OnLoadGameOnline either reconnects or renders the lobby from the shared
 * MathBattleGameCollectData. For each question, HandleNewBalloonDataMathBattle moves the old
 * balloon out and calls InitBalloon, whose fly-in unlocks input. OnClickShoot sends the answer,
 * and HandleReceiveAnswer animates the shot, adds score and re-sorts the ranking. Balloon shot
 * targets are looked up by position in _players, so that list's order matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _1.Game.Scripts.DTO;
using _1.Game.Scripts.MiniGame;
using _1.Game.Scripts.MiniGame.MathBattleGame;
using DG.Tweening;
using Brirovel.ClientSocket;
using Brirovel.Common;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using Brirovel.Room;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MathBattleGame : MonoBehaviour
{
    [Header("MathBattle")] [SerializeField]
    private GameObject objPreparePlay;

    #region ONLINE PROPERTIES

    [Header("ONLINE PROPERTIES")]
    [Header("Status")]
    [SerializeField] private MathBattleStatus mathBattleStatus;
    [SerializeField] private Button btnEndSoon;
    [Header("Invite")]
    [SerializeField] private MathBattleInvite mathBattleInvite;
    [Header("Ranking")]
    [SerializeField] private MathBattleRanking ranking;
    [Header("Viewer")]
    [SerializeField] private GameObject viewerHolder;
    [SerializeField] private MathBattleViewer viewer;
    /// <summary>
    /// Holds only non-viewer players, in the display-name order built by RenderPlayer or
    /// HandleRenderCurrentState. A player's position here is the index passed to the balloon for
    /// shot targets and hidden numbers. ClearPlayers empties it before each rebuild.
    /// </summary>
    private List<MathBattlePlayer> _players = new List<MathBattlePlayer>();

    #endregion

    [Header("Properties")]
    [SerializeField] private TypingPlayerPositionControl playerPosition;
    [SerializeField] private MathBattlePlayer mathBattlePlayerPrefab;
    [SerializeField] private MathBattleBalloon mathBattleBalloonPrefab;
    [SerializeField] private MathBattleBalloon mathBattleMultiBalloonPrefab;
    [SerializeField] private GameObject arrowPrefab;

    public GameObject ArrowPrefab
    {
        get { return arrowPrefab; }
    }

    [SerializeField] private MathBattleTimer timer;
    [SerializeField] private Button btnBack;
    [SerializeField] private TMP_InputField ipfContent;
    [SerializeField] private Button btnShoot;

    [Header("Transform control directions")] [SerializeField]
    private Transform transBallIn;

    [SerializeField] private Transform transBallShow;
    [SerializeField] private Transform transBallOut;

    [Header("Result Panel")] [SerializeField]
    private MathBattleResult resultPanel;

    [SerializeField] private GameObject waitingPanel;

    [Header("Exit Panel")] [SerializeField]
    private GameObject confirmPopup;

    [SerializeField] private Button btnConfirm;
    [SerializeField] private Button btnCancel;

    [Header("Confetti")] [SerializeField] private ParticleSystem confetti;

    [SerializeField] private GameObject objKeyboard;
    [SerializeField] private GameObject objReward;
    [SerializeField] private Button btnReplay;
    [SerializeField] private Button btnShowChat;
    /// <summary>
    /// Balloon for the current question. It is null before the first question and is set back to
    /// null at game end.
    /// </summary>
    private MathBattleBalloon _curBalloon;
    /// <summary>
    /// Every balloon InitBalloon creates is added here. The next InitBalloon call sends the
    /// surviving ones out and empties the list.
    /// </summary>
    private List<MathBattleBalloon> _cachedBalls = new List<MathBattleBalloon>();
    private int _indexQuestion = -1;

    /// <summary>
    /// Becomes true only when a balloon finishes flying in. It drops to false when the server
    /// echoes the local player's own answer.
    /// </summary>
    private bool _canShoot;
    private bool _gameOver;
    /// <summary>
    /// Set when the local user is listed as the viewer, and never reset here. OnClickShoot refuses
    /// to send while it is set.
    /// </summary>
    private bool _isViewer;
    private bool _isGameStarted;
    private bool _isEndSoon;
    private string _curWord;
    private float _timeTyping;
    private int _totalBalloon;
    /// <summary>
    /// Slot offset, either 0 or 1. It becomes 1 once the viewer entry has been passed while placing
    /// players, so later players shift down one slot. Example: sorted list [A, V(viewer), B] puts A
    /// in slot 0 and B in slot 2-1=1.
    /// </summary>
    private int _deltaId;
    /// <summary>
    /// Id of the question on the current balloon. It is sent with every answer.
    /// </summary>
    private Guid _questionId;
    /// <summary>
    /// Counts shot animations finished on the current balloon. InitBalloon resets it to 0, and when
    /// it reaches _players.Count the balloon's board is hidden.
    /// </summary>
    private int _numberPlayerShot;
    private string _answer;

    /// <summary>
    /// Assigned in Awake, so it points at the most recently awakened game object of this type.
    /// </summary>
    public static MathBattleGame Instance;

    /// <summary>
    /// Runs before Start. It publishes the singleton and marks the scene status so other systems
    /// can tell the player is in this game.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        Singleton<Config>.Instance.SceneStatus = SceneStatus.IN_MATH_BATTLE_GAME;

        //dự phòng kiểm tra đức quản trị phòng đã bắt đầu game hay chưa
        Singleton<MathBattleGameCollectData>.Instance.StartGameSuccess = false;

        Singleton<LoadingManager>.Instance.Hide();
    }

    /// <summary>
    /// The order matters: panels such as the invite and the end-soon button are hidden first, and
    /// only then does OnLoadGameOnline run. RenderPlayer, reached from there, can show the start
    /// button and invite panel again for the room owner; hiding after rendering would undo that.
    /// </summary>
    private void Start()
    {
        Chat.ChatData.RoomChats.Clear();

        SetStateInputField(false);

        Singleton<Config>.Instance.SetNotUseKeyCode();
        btnBack.onClick.AddListener(OnClickBack);
        btnShoot.interactable = false;
        btnShoot.onClick.AddListener(OnClickShoot);
        confirmPopup.SetActive(false);

        timer.gameObject.SetActive(false);
        mathBattleInvite.gameObject.SetActive(false);
        ranking.gameObject.SetActive(false);

        btnConfirm.onClick.AddListener(OnClickConfirm);
        btnCancel.onClick.AddListener(OnClickCancel);

        btnEndSoon.gameObject.SetActive(false);

        objKeyboard.SetActive(false);

        objReward.SetActive(false);
        btnReplay.gameObject.SetActive(false);

        btnShowChat.onClick.AddListener(ShowChatPane);
        viewerHolder.SetActive(false);

        // HideUI hides the answer field and the shoot button. The ranking is then shown so the
        // lobby list is visible before any question.
        HideUI();
        ranking.gameObject.SetActive(true);
        _deltaId = 0;
        OnLoadGameOnline();
    }

    /// <summary>
    /// Filters the shared player list in place. Entries whose UserId is not among the connected ids
    /// are removed, the rest are marked ready, and everything is re-rendered. Incoming ids are
    /// lowercased before comparing, but stored UserIds are not, so a stored id with capitals never
    /// matches and gets removed.
    /// </summary>
    public void UpdateListPlayer(List<string> listId)
    {
        List<MathBattleGamePlayer> listUpdatePlayers = Singleton<MathBattleGameCollectData>.Instance.ListMathBattlePlayer;

        for (int i = 0; i < listUpdatePlayers.Count; i++)
        {
            bool isContains = false;
            foreach (string id in listId)
            {
                if (id.ToLower().Equals(listUpdatePlayers[i].UserId))
                {
                    isContains = true;
                    break;
                }
            }

            if (isContains == false)
            {
                listUpdatePlayers.RemoveAt(i);
                // RemoveAt shifts the next entry into index i, so i is stepped back to re-check
                // it. Example: [a, b, c] with ids [c] removes a, rechecks index 0 (now b) and
                // removes it, then keeps c.
                i--;
            }
            else
            {
                listUpdatePlayers[i].IsReady = true;
            }
        }

        RenderPlayer(listUpdatePlayers);
    }

    /// <summary>
    /// Enables start only when at least two rendered players are ready. The viewer never counts
    /// because it is not in _players; one owner plus one ready member gives 2 and enables it.
    /// </summary>
    public void UpdateStatusButtonStart()
    {
        int countReady = 0;
        foreach (MathBattlePlayer player in _players)
        {
            if (player.IsReady)
            {
                countReady++;
            }
        }

        mathBattleStatus.SetStateStartButton(countReady >= 2);
    }

    /// <summary>
    /// Returns the UserIds of ready players. When the local user is the room's viewer, their own id
    /// is appended so they are included too.
    /// </summary>
    public List<string> GetListPlayerReady()
    {
        List<string> listId = new List<string>();

        foreach (MathBattlePlayer player in _players)
        {
            if (player.IsReady)
            {
                listId.Add(player.UserId);
            }
        }

        if (RoomOptionParam.Instance.isMasterClientViewer)
            listId.Add(Singleton<Config>.Instance.UserInfo.id);

        return listId;
    }

    /// <summary>
    /// Switches the screen from lobby to match. It hides the loading overlay, shows the timer and
    /// removes the status and invite controls. It runs on every new question and on a reconnect
    /// state render, so repeated calls must stay harmless.
    /// </summary>
    public void SetStateStartGame()
    {
        Singleton<LoadingManager>.Instance.Hide();
        timer.gameObject.SetActive(true);

        mathBattleStatus. HideButtons();
        mathBattleInvite.SetActive(false);
    }

    #region CONNECT MATH BATTLE USING SOCKETIO

    /// <summary>
    /// The payload carries the game server's host and a port string. int.Parse throws if the port
    /// is not numeric. The values are kept in MathBattleGameCollectData so OnLoadGameOnline can
    /// reuse them for a reconnect.
    /// </summary>
    public void HandleConnectMathBattleSocket(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG MathBattleData HandleConnectMathBattleSocket data: " + messageObj.Data);
        var startGameRespone = JsonConvert.DeserializeObject<StartGameRespone>(messageObj.Data.ToString());
        Singleton<MathBattleGameCollectData>.Instance.MathBattle_PORT = int.Parse(startGameRespone.Port);
        Singleton<MathBattleGameCollectData>.Instance.MathBattle_URL = startGameRespone.Host;

        if (Singleton<MathBattleSocketClient>.Instance.ConnectToMathBattleSocketServer(Singleton<MathBattleGameCollectData>.Instance.MathBattle_PORT,
                Singleton<MathBattleGameCollectData>.Instance.MathBattle_URL))
        {
            new MathBattleSocketClient(Singleton<Config>.Instance.UserInfo.displayName);
        }

        // The overlay is shown whether or not the connect call returned true. SetStateStartGame or
        // HandleStartGameFail later hides it. The callback paired with the 30-second timeOut
        // offers a way back to the lobby through OnClickConfirm.
        Singleton<LoadingManager>.Instance.Show(true, () =>
        {
            Singleton<Notice>.Instance.Show("Thông báo", "Gặp lỗi kết nối tới máy chủ!", "", "Về sảnh",
                onLeftClick: null,
                onRightClick: OnClickConfirm);
        }, timeOut: 30f);

        // Locks the owner's start button and hides the invite panel, or hides a member's ready
        // button, so nobody can start or toggle ready again while the connection is pending.
        if (Singleton<MathBattleGameCollectData>.Instance.KeyPlayerDisplayName
            .Equals(Singleton<Config>.Instance.UserInfo.displayName))
        {
            mathBattleStatus.SetInteractableBtnStart(false);
            mathBattleInvite.SetActive(false);
        }
        else
        {
            mathBattleStatus.SetActiveBtnReady(false);
        }
    }

    /// <summary>
    /// The payload is the id of the player whose connection failed. The overlay is hidden and the
    /// notice names that player. The buttons locked in HandleConnectMathBattleSocket are restored
    /// so the room can try again.
    /// </summary>
    public void HandleStartGameFail(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG HandleStartGameFail data: " + messageObj.Data);
        var playerId = JsonConvert.DeserializeObject<string>(messageObj.Data.ToString());
        Singleton<LoadingManager>.Instance.Hide();
        Singleton<Notice>.Instance.Show("Thông báo",
            "Vui phòng bắt đầu lại do thành viên gặp lỗi kết nối: " + playerId, "", "Đóng");

        if (Singleton<MathBattleGameCollectData>.Instance.KeyPlayerDisplayName
            .Equals(Singleton<Config>.Instance.UserInfo.displayName))
        {
            mathBattleStatus.SetInteractableBtnStart(true);
            mathBattleInvite.SetActive(true);
        }
        else
        {
            mathBattleStatus.SetActiveBtnReady(true);
        }
    }

    /// <summary>
    /// SetStateStartGame runs even during a reconnect. The question itself is ignored while
    /// IsReconnect is set, because HandleRenderCurrentState rebuilds that state instead.
    /// </summary>
    public void HandleNewBalloonDataMathBattle(MessageData messageObj)
    {
        SetStateStartGame();

        if (Singleton<MathBattleGameCollectData>.Instance.IsReconnect)
            return;

        Debug.LogError("EDG HandleReceiveQuestion data: " + messageObj.Data);
        var question = JsonConvert.DeserializeObject<SingleAnswerQuestionDTO>(messageObj.Data.ToString());
        _questionId = question.Id;
        // Divides by 1000, so 20000 becomes 20.
        question.TimeToAnswer /= 1000;

        timer.IsStartCountDown = false;

        foreach (var player in _players)
        {
            player.HideStatus();
            player.ShowScore();
        }

        // After a 1-second delay, the old balloon is sent out and the new one is created only in
        // that move's callback, so the two never overlap. The timer gets TimeToAnswer minus 2.5,
        // which equals the 1 s delay plus the 0.5 s move-out plus the 1 s fly-in in this file.
        // Example: 20 s gives 17.5 s.
        DOVirtual.DelayedCall(1,() =>
            {
                ShowUI();
                
                // Uses Unity's object truth test, which is false both for null and for a destroyed
                // balloon.
                if (_curBalloon)
                {
                    var cachedBalloon = _curBalloon;
                    
                    MoveBalloonToOut(cachedBalloon, () =>
                    {
                        InitBalloon(question.Question, question.TimeToAnswer - .5f - 1f - 1f);
                    });
                }
                
                else InitBalloon(question.Question, question.TimeToAnswer - .5f - 1f - 1f);
            }
        );
    }

    /// <summary>
    /// Ignored while reconnecting or while the prepare-play panel is visible. Otherwise the
    /// answering player is found by case-insensitive display name; an unknown name, such as the
    /// viewer's, does nothing.
    /// </summary>
    public void HandleReceiveAnswer(MessageData messageObj)
    {
        if (Singleton<MathBattleGameCollectData>.Instance.IsReconnect || objPreparePlay.activeInHierarchy)
            return;

        var response = JsonConvert.DeserializeObject<SingleAnswerQuestionResponse>(messageObj.Data.ToString());
        var player = GetPlayerByDisplayName(response.DisplayName);
        if (player)
        {
            // When the answer is the local player's own, input is locked and _canShoot cleared
            // until the next balloon arrives.
            if (response.DisplayName.ToLower()
                .Equals(Singleton<Config>.Instance.UserInfo.displayName.ToLower()))
            {
                SetStateInputField(false);
                _canShoot = false;
            }

            var indexPlayer = GetIndexPlayer(response.DisplayName);
            var transShoot = _curBalloon.GetTransShoot(indexPlayer, _players.Count);
            // Score, time and ranking update only when the shot animation completes, not when the
            // message arrives. Confetti plays for every answer, and the board hides once every
            // player in _players has shot.
            player.SetShootAnimation(transShoot, () =>
            {
                _numberPlayerShot++;

                if (_curBalloon)
                {
                    _curBalloon.HideNumberBalloon(indexPlayer);
                    if (_numberPlayerShot == _players.Count)
                    {
                        _curBalloon.HideImageBoard();
                    }
                }

                PlayConfetti();
                player.AddScore(response.Score);
                player.SetTotalTime(response.TotalTime);
                SortPlayerByScore();
            });
        }
    }

    /// <summary>
    /// Applies the change to every player whose name matches case-insensitively, delegating to the
    /// overload.
    /// </summary>
    public void UpdatePlayerStatus(string displayName, bool isReady)
    {
        foreach (MathBattlePlayer player in _players)
        {
            if (player.PlayerName.ToLower().Equals(displayName.ToLower()))
            {
                player.IsReady = isReady;
                UpdatePlayerStatus(player, isReady);
            }
        }
    }

    /// <summary>
    /// Updates the ready icon. When the player is the local one, it also flips the local status
    /// button. Afterwards the start button is re-evaluated.
    /// </summary>
    public void UpdatePlayerStatus(MathBattlePlayer player, bool isReady)
    {
        player.IsReady = isReady;
        if (isReady)
        {
            player.SetReady();
        }
        else
        {
            player.SetNotReady();
        }

        if (Singleton<MathBattleGameCollectData>.Instance.MyMathBattlePlayer != null &&
            player.PlayerName.ToLower()
            .Equals(Singleton<MathBattleGameCollectData>.Instance.MyMathBattlePlayer.PlayerName.ToLower()))
        {
            mathBattleStatus.ChangeStatusButton(player.IsReady);
        }

        UpdateStatusButtonStart();
    }

    #endregion

    #region RENDER PLAYER

    /// <summary>
    /// Looks only at the first viewer entry and returns true at once. As a side effect it sets
    /// _isViewer when that viewer is the local user.
    /// </summary>
    private bool HasViewer(List<MathBattleGamePlayer> players)
    {
        foreach (MathBattleGamePlayer gamePlayer in players)
        {
            if (gamePlayer.IsViewer)
            {
                if (gamePlayer.DisplayName.ToUpper()
                    .Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()))
                {
                    _isViewer = true;
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Matches case-insensitively and returns null when no rendered player has the name.
    /// </summary>
    private MathBattlePlayer GetPlayerByDisplayName(string playerName)
    {
        foreach (MathBattlePlayer player in _players)
        {
            if (player.PlayerName.ToUpper().Equals(playerName.ToUpper()))
            {
                return player;
            }
        }

        return null;
    }

    #endregion

    #region ONLINE PROPERTIES

    /// <summary>
    /// On reconnect, it connects again with the host and port stored earlier. If the connect call
    /// returns false, it clears IsReconnect and offers a way out. Without a reconnect, it renders
    /// the lobby once; RenderPlayer sets IsRenderPlayerDone. The timer's time-over handler is
    /// assigned on both paths.
    /// </summary>
    public void OnLoadGameOnline()
    {
        mathBattleStatus.SetRoomName(Singleton<MathBattleGameCollectData>.Instance.RoomName);

        if (Singleton<MathBattleGameCollectData>.Instance.IsReconnect)
        {
            Singleton<LoadingManager>.Instance.Show(true, () =>
            {
                Singleton<Notice>.Instance.Show("Thông báo", "Gặp lỗi kết nối tới máy chủ!", "", "Về sảnh",
                    onLeftClick: null,
                    onRightClick: () =>
                    {
                        Singleton<MathBattleGameCollectData>.Instance.IsReconnect = false;
                        OnClickConfirm();
                    });
            }, timeOut: 30f);

            if (Singleton<MathBattleSocketClient>.Instance.ConnectToMathBattleSocketServer(Singleton<MathBattleGameCollectData>.Instance.MathBattle_PORT,
                    Singleton<MathBattleGameCollectData>.Instance.MathBattle_URL))
            {
                new MathBattleSocketClient(Singleton<Config>.Instance.UserInfo.displayName);
            }
            else
            {
                Singleton<MathBattleGameCollectData>.Instance.IsReconnect = false;
                Singleton<Notice>.Instance.Show("THÔNG BÁO", "Bạn đã mất kết nối với trò chơi", "",
                    "Đóng", onLeftClick: OnClickConfirm);
            }
        }
        else
        {
            if (!Singleton<MathBattleGameCollectData>.Instance.IsRenderPlayerDone)
                RenderPlayer(Singleton<MathBattleGameCollectData>.Instance.ListMathBattlePlayer);
        }

        timer.OnTimeOver = () => { NextBalloonOverTimeOnline(); };
    }

    /// <summary>
    /// Only locks input when time runs out. The next balloon comes from the server through
    /// HandleNewBalloonDataMathBattle.
    /// </summary>
    private void NextBalloonOverTimeOnline()
    {
        SetStateInputField(false);
        timer.IsStartCountDown = false;
        btnShoot.interactable = false;
    }


    /// <summary>
    /// Hides the answer field and the shoot button. It is used both for the initial hidden state
    /// and for a viewer at game end.
    /// </summary>
    private void SetViewer()
    {
        ipfContent.gameObject.SetActive(false);
        btnShoot.gameObject.SetActive(false);
    }

    #endregion

    /// <summary>
    /// Enabling or disabling also clears the text and feeds a synthetic backspace key event to the
    /// field. Focus is taken only when enabling and the Chat scene is not open, so typing in chat
    /// is not redirected here.
    /// </summary>
    private void SetStateInputField(bool active)
    {
        ipfContent.interactable = active;
        ipfContent.text = string.Empty;
        ipfContent.ProcessEvent(Event.KeyboardEvent("backspace"));

        if (active && !Singleton<SceneBase>.Instance.IsAnOpenedScene("Chat"))
            ipfContent.Select();
    }

    private void HideUI()
    {
        SetViewer();
        timer.gameObject.SetActive(false);
    }

    /// <summary>
    /// A local viewer never gets the answer controls.
    /// </summary>
    private void ShowUI()
    {
        if (!RoomOptionParam.Instance.isMasterClientViewer)
        {
            ipfContent.gameObject.SetActive(true);
            btnShoot.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Enter or keypad Enter acts as a click on the shoot button. This happens only while the
    /// button is interactable and chat is closed, and OnClickShoot still applies its own checks.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (btnShoot.interactable && !Singleton<SceneBase>.Instance.IsAnOpenedScene("Chat"))
                btnShoot.onClick.Invoke();
        }
    }

    /// <summary>
    /// Creates and flies in the balloon for one question. listIdAnswered holds indexes into
    /// _players of players who already answered; only the reconnect path passes it.
    /// </summary>
    private void InitBalloon(string content, float totalTime, List<int> listIdAnswered = null)
    {
        _numberPlayerShot = 0;

        if (_cachedBalls.Count > 0)
        {
            // Balloons already destroyed compare equal to null under Unity's equality and are
            // skipped. The rest are sent out and destroyed.
            foreach (MathBattleBalloon ball in _cachedBalls)
            {
                if (ball != null)
                {
                    MathBattleBalloon cachedBall = ball;
                    MoveBalloonToOut(cachedBall, () => { Destroy(cachedBall); });
                }
            }

            _cachedBalls.Clear();
        }

        // The multi-balloon prefab is told the player count so it can show one number per player
        // slot.
        if (Singleton<MathBattleGameCollectData>.Instance.GameOption == MathBattleGameOption.MULTIBALLOON)
        {
            Debug.LogError($"EDG _players.Count: {_players.Count}");
            _curBalloon = Instantiate(mathBattleMultiBalloonPrefab, transBallIn);
            _curBalloon.Init(_players.Count);
        }
        else
        {
            _curBalloon = Instantiate(mathBattleBalloonPrefab, transBallIn);
        }

        if (listIdAnswered != null)
        {
            _curBalloon.UpdateCurrentNumberBalloon(listIdAnswered);
        }

        _curBalloon.transform.localPosition = Vector3.zero;

        _curWord = content;
        // The question text is also stored in the static MathBattleConfig.CONTENT_CACHE.
        MathBattleConfig.CONTENT_CACHE = content;
        _curBalloon.SetText(_curWord);
        _cachedBalls.Add(_curBalloon);

        // The countdown starts immediately, while the balloon is still flying in. Input unlocks
        // only after the 1-second flight completes.
        timer.SetTimer(totalTime);
        timer.IsStartCountDown = true;

        _curBalloon.transform.DOMove(transBallShow.position, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            _canShoot = true;
            btnShoot.interactable = true;
            SetStateInputField(true);
        });
    }

    /// <summary>
    /// Rebuilds the lobby from scratch. Members are sorted by display name, and the position
    /// control is asked for one slot per member minus the viewer. The local user gets owner or
    /// member controls, and the sort and start-button checks run at the end.
    /// </summary>
    public void RenderPlayer(List<MathBattleGamePlayer> memberPlayers)
    {
        Debug.LogError("RenderPlayer");

        Singleton<MathBattleGameCollectData>.Instance.IsRenderPlayerDone = true;
        Singleton<MathBattleGameCollectData>.Instance.indexViewer = -1;

        ClearPlayers();

        memberPlayers = memberPlayers.OrderBy(x => x.DisplayName).ToList();
        bool hasViewer = HasViewer(memberPlayers);

        playerPosition.GetPositionPlayers(hasViewer
            ? memberPlayers.Count - 1
            : memberPlayers.Count);
        for (int i = 0; i < memberPlayers.Count; i++)
        {
            MathBattleGamePlayer player = memberPlayers[i];

            player.IsRoomOwner = Singleton<MathBattleGameCollectData>.Instance.KeyPlayerDisplayName
                .ToLower().Equals(player.DisplayName.ToLower());

            if (player.DisplayName.ToUpper()
                .Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()))
            {
                if (player.IsRoomOwner)
                {
                    var numberPlayerReady = hasViewer ? memberPlayers.Count - 1 : memberPlayers.Count;
                    mathBattleStatus.ShowStartButton();
                    mathBattleInvite.SetActive(true);
                    mathBattleInvite.gameObject.SetActive(true);

                    //check player voi player yeu cau de cho phep ket thuc truoc thoi han
                    btnEndSoon.interactable =
                        numberPlayerReady > 0 && numberPlayerReady <= RoomOptionParam.Instance.playerToReward;
                }
                else
                {
                    mathBattleStatus.ShowReadyButton();
                    mathBattleInvite.SetActive(false);
                    mathBattleInvite.gameObject.SetActive(false);
                }
            }

            // The viewer gets the separate viewer widget and no player object. _deltaId is set so
            // later members fill the skipped slot.
            if (player.IsViewer)
            {
                viewer.gameObject.SetActive(true);
                viewerHolder.SetActive(true);
                viewer.Init(player.CharacterEquipments,
                    player.DisplayName, player.DisplayName.ToUpper()
                        .Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()));

                // nếu tôi là viewer
                if (player.DisplayName.ToUpper()
                    .Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()))
                {
                    RoomOptionParam.Instance.isMasterClientViewer = true;
                }

                _deltaId = 1;
                Singleton<MathBattleGameCollectData>.Instance.indexViewer = i;
                continue;
            }

            MathBattlePlayer mathBattlePlayer =
                Instantiate(mathBattlePlayerPrefab, playerPosition.GetPostion(i - _deltaId));
            mathBattlePlayer.transform.localPosition = Vector3.zero;
            mathBattlePlayer.Init(i, player.CharacterEquipments, player.DisplayName, player.IsRoomOwner,
                player.UserId);
            // The room owner is always shown as ready, whatever the incoming flag says.
            mathBattlePlayer.IsReady = player.IsReady || player.IsRoomOwner;

            if (mathBattlePlayer.IsReady)
            {
                mathBattlePlayer.SetReady();
            }
            else
            {
                mathBattlePlayer.SetNotReady();
            }

            if (player.IsRoomOwner)
            {
                mathBattlePlayer.SetOwner();
            }
            else
            {
                mathBattlePlayer.HideOwner();
            }

            if (player.DisplayName.ToUpper()
                .Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()))
            {
                mathBattlePlayer.SetMineIcon();
                mathBattleStatus.ChangeStatusButton(player.IsReady);
                Singleton<MathBattleGameCollectData>.Instance.MyMathBattlePlayer = mathBattlePlayer;
            }

            _players.Add(mathBattlePlayer);
        }

        SortPlayerByScore();
        UpdateStatusButtonStart();
    }

    /// <summary>
    /// Returns the player's position in _players, matched case-insensitively. An unknown name also
    /// returns 0, which looks the same as the first player.
    /// </summary>
    private int GetIndexPlayer(string displayName)
    {
        int indexPlayer = 0;
        for (int i = 0; i < _players.Count; i++)
        {
            if (displayName.ToLower().Equals(_players[i].PlayerName.ToLower()))
            {
                indexPlayer = i;
                return indexPlayer;
            }
        }

        return indexPlayer;
    }

    /// <summary>
    /// Destroys the player objects and resets _deltaId so the next render starts without an offset.
    /// The viewer widget is hidden, but viewerHolder is left as is.
    /// </summary>
    private void ClearPlayers()
    {
        viewer.gameObject.SetActive(false);

        foreach (MathBattlePlayer player in _players)
        {
            Destroy(player.gameObject);
        }

        _deltaId = 0;
        _players.Clear();
    }

    /// <summary>
    /// Only the ranking view is ordered; _players keeps name order, so balloon indexes stay stable.
    /// The order is score descending, then lower total time, then name. Example: C 40, B 30 in 9 s,
    /// A 30 in 12 s ranks C, B, A.
    /// </summary>
    private void SortPlayerByScore()
    {
        if (_players.Count == 0)
        {
            ranking.ClearItems();
            return;
        }

        List<MathBattleRankingItemData> rankingData = new List<MathBattleRankingItemData>(_players.Count);

        var sortedPlayerDescending = _players.OrderByDescending(x => x.Score)
            .ThenBy(x => x.Totaltime)
            .ThenBy(x => x.PlayerName);

        foreach (MathBattlePlayer player in sortedPlayerDescending)
        {
            MathBattleRankingItemData itemData = new MathBattleRankingItemData();
            itemData.name = player.PlayerName;
            itemData.score = player.Score;

            rankingData.Add(itemData);
        }

        ranking.UpdateRanking(rankingData);
    }

    private void ShowWaitingPanel()
    {
        waitingPanel.SetActive(true);
    }

    private void PlayConfetti()
    {
        confetti.Play();
    }

    /// <summary>
    /// A null balloon runs the callback at once. Otherwise the balloon moves out over 0.5 s, its
    /// GameObject is destroyed, and then the callback runs.
    /// </summary>
    private void MoveBalloonToOut(MathBattleBalloon balloon, Action callback = null)
    {
        if (balloon == null)
        {
            callback?.Invoke();
            return;
        }

        var ball = balloon;
        balloon = null;

        ball.transform.DOMove(transBallOut.position, .5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(ball.gameObject);
            callback?.Invoke();
        });
    }

    /// <summary>
    /// Shows the end-soon button, non-interactable, only when a reward ticket id is set.
    /// </summary>
    private void ShowEndSoon()
    {
        if (!string.IsNullOrEmpty(RoomOptionParam.Instance.rewardTicketId))
        {
            btnEndSoon.gameObject.SetActive(true);
            btnEndSoon.interactable = false;
        }
    }

    public void ShowConfirmPopup()
    {
        confirmPopup.SetActive(true);
    }

    public void HideEndSoon()
    {
        btnEndSoon.gameObject.SetActive(false);
    }

    #region Events

    /// <summary>
    /// The confirming choice leaves through OnClickConfirm; the other closes the notice with no
    /// action.
    /// </summary>
    public void OnClickBack()
    {
        Singleton<Notice>.Instance.Show("Thông báo", "Bạn chắc chắn muốn thoát phòng chứ?", "Có", "Không",
            () => { OnClickConfirm(); }, () => { }, false);
    }

    /// <summary>
    /// Sends the raw field text with the current question id, even when it is empty. It then locks
    /// the field and the button, but leaves _canShoot set until the server echoes the answer.
    /// </summary>
    private void OnClickShoot()
    {
        if (_isViewer || !_canShoot) return;

        MathBattleSocketClient.HandleSendAnswer(_questionId, ipfContent.text);
        ipfContent.text = "";
        ipfContent.interactable = false;
        btnShoot.interactable = false;
    }

    /// <summary>
    /// Unlike SetStateInputField, this toggles both controls without clearing text or moving focus.
    /// </summary>
    public void ChangeStatusInputAnswer(bool interactable)
    {
        ipfContent.interactable = interactable;
        btnShoot.interactable = interactable;
    }

    /// <summary>
    /// Chat loads additively on top of this scene. The short loading overlay covers the scene load,
    /// and IsAnOpenedScene("Chat") checks elsewhere keep Enter and focus away from the answer
    /// field.
    /// </summary>
    private void ShowChatPane()
    {
        Singleton<LoadingManager>.Instance.Show(false, timeOut: 5f);
        Singleton<SceneBase>.Instance.LoadScene("Chat", LoadSceneMode.Additive);
    }

    public void OnClickCancel()
    {
        confirmPopup.SetActive(false);
    }

    /// <summary>
    /// Shows the waiting panel, sends the leave-room request and resets the connection status and
    /// room options before returning to the main game.
    /// </summary>
    public void OnClickConfirm()
    {
        ShowWaitingPanel();
        UserSocketClient.SendLeaveRoomRequest();
        Singleton<MathBattleGameCollectData>.Instance.Connect = EnumStatus.NONE;
        RoomOptionParam.Instance.ResetRoomOptions();
        RoomManager.Instance.GoBackToMainGame();
    }

    /// <summary>
    /// Fills the invite panel from the friend list in the payload.
    /// </summary>
    public void HandleGetListFriendResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG HandleGetListFriendResponse data: " + messageObj.Data);
        ListFriendsResponseToClient listFriendsResponseToClient
            = JsonConvert.DeserializeObject<ListFriendsResponseToClient>(messageObj.Data.ToString());
        mathBattleInvite.Init(listFriendsResponseToClient.ListFriendsUser);
    }

    /// <summary>
    /// The payload lists the users who connected to the game server. UpdateListPlayer drops the
    /// other members and re-renders the rest as ready.
    /// </summary>
    public void HandleStartSuccessful(MessageData messageData)
    {
        Debug.LogError("EDG HandleStartSuccessful data: " + messageData.Data);
        var userOuput = JsonConvert.DeserializeObject<UserConnectGameDTO>(messageData.Data.ToString());
        UpdateListPlayer(userOuput.ListUserConnectGame);
    }

    /// <summary>
    /// Closes the game socket and clears the reconnect flag. The notice text depends on whether the
    /// room has already closed, and both notices leave through OnClickConfirm.
    /// </summary>
    public void HandleRejectReconnect(MessageData messageData)
    {
        Debug.LogError("EDG HHandleRejectReconnect data: " + messageData.Data);
        var messageCode = JsonConvert.DeserializeObject<MessageCodePlayer>(messageData.Data.ToString());

        MathBattleSocketClient.CloseSocket();
        Singleton<MathBattleGameCollectData>.Instance.IsReconnect = false;

        if (messageCode == MessageCodePlayer.ROOM_HAS_CLOSED)
        {
            Singleton<Notice>.Instance.Show("Thông báo",
                "Trận đấu đã kết thúc", "Đóng", "Đóng",
                null,
                () => { OnClickConfirm(); });
        }
        else
        {
            Singleton<Notice>.Instance.Show("Thông báo", "Phòng bị lỗi", "Đóng", "Đóng",
                null,
                () => { OnClickConfirm(); });
        }
    }

    /// <summary>
    /// Rebuilds the whole match after a reconnect. Clearing IsReconnect first lets the question and
    /// answer handlers start processing messages again. The list is sorted by display name the same
    /// way as RenderPlayer, so _players indexes line up with the balloon's slots.
    /// </summary>
    public void HandleRenderCurrentState(MessageData messageData)
    {
        SetStateStartGame();
        
        Singleton<MathBattleGameCollectData>.Instance.IsReconnect = false;
        Singleton<MathBattleGameCollectData>.Instance.indexViewer = -1;

        Debug.LogError("EDG HandleRenderCurrentState" + messageData.Data);
        var currentStateDto = JsonConvert.DeserializeObject<CurrentStateDTO>(messageData.Data.ToString());
        // Divides by 1000, so 20000 becomes 20.
        currentStateDto.Time /= 1000;

        ClearPlayers();
        
        currentStateDto.ListPlayer = currentStateDto.ListPlayer.OrderBy(x => x.DisplayName).ToList();
        ShowUI();
        timer.gameObject.SetActive(true);

        if (currentStateDto.IsAnswered)
        {
            ChangeStatusInputAnswer(false);
        }

        var listPlayers = currentStateDto.ListPlayer;
        bool hasViewer = false;
        // Same viewer detection as HasViewer, done inline on score-board entries.
        foreach (PlayerScoreBoard person in listPlayers)
        {
            if (person.IsViewer)
            {
                if (person.DisplayName.ToUpper()
                    .Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()))
                {
                    _isViewer = true;
                }

                hasViewer = true;
                break;
            }
        }

        playerPosition.GetPositionPlayers(hasViewer
            ? listPlayers.Count - 1
            : listPlayers.Count);
        for (int i = 0; i < listPlayers.Count; i++)
        {
            PlayerScoreBoard player = listPlayers[i];

            if (player.IsViewer)
            {
                viewerHolder.SetActive(true);
                viewer.gameObject.SetActive(true);
                viewer.Init(player.CharacterEquipments, player.DisplayName, player.DisplayName.ToUpper()
                    .Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()));

                // nếu tôi là viewer
                if (player.DisplayName.ToUpper()
                    .Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()))
                {
                    RoomOptionParam.Instance.isMasterClientViewer = true;
                }

                _deltaId = 1;
                Singleton<MathBattleGameCollectData>.Instance.indexViewer = i;
                continue;
            }

            MathBattlePlayer mathBattlePlayer = Instantiate(mathBattlePlayerPrefab, playerPosition.GetPostion(i - _deltaId));
            mathBattlePlayer.transform.localPosition = Vector3.zero;
            mathBattlePlayer.Init(i, player.CharacterEquipments, player.DisplayName, player.IsRoomOwner, player.UserId);

            if (player.IsRoomOwner)
            {
                mathBattlePlayer.SetOwner();
            }
            else
            {
                mathBattlePlayer.HideOwner();
            }

            if (player.DisplayName.ToUpper()
                .Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()))
            {
                mathBattlePlayer.SetMineIcon();
                Singleton<MathBattleGameCollectData>.Instance.MyMathBattlePlayer = mathBattlePlayer;
            }

            // Restores each player's score from the server and switches the tag from ready status
            // to score.
            mathBattlePlayer.SetScore(player.InvidualScore);
            mathBattlePlayer.ShowScore();
            mathBattlePlayer.HideStatus();
            _players.Add(mathBattlePlayer);
        }

        _questionId = currentStateDto.QuestionId;
        // Turns the names of players who already answered into their indexes in _players, matched
        // case-insensitively, so the new balloon starts with those numbers marked.
        List<int> listIndexPlayerAnswered = new List<int>();
        foreach (var answeredDisplayName in currentStateDto.ListPlayerAnswered)
        {
            for (int i = 0; i < _players.Count; i++)
            {
                if (answeredDisplayName.ToLower().Equals(_players[i].PlayerName.ToLower()))
                    listIndexPlayerAnswered.Add(i);
            }
        }

        // Uses the same 2.5-second subtraction as a fresh question, although this balloon appears
        // without the 1-second delay or a move-out.
        InitBalloon(currentStateDto.Question, currentStateDto.Time - .5f - 1f - 1f, listIndexPlayerAnswered);

        SortPlayerByScore();
    }

    /// <summary>
    /// Stops the timer immediately and waits 3 seconds before clearing the balloon, so the last
    /// shots can finish. A local viewer gets the viewer end screen; everyone else gets the result
    /// panel filled from their own score-board entry.
    /// </summary>
    public void HandleEndGameResponse(MessageData messageData)
    {
        Debug.LogError("EDG HandleEndGameResponse" + messageData.Data);

        Singleton<LoadingManager>.Instance.Hide();
        var scoreBoardDto = JsonConvert.DeserializeObject<List<PlayerScoreBoard>>(messageData.Data.ToString());

        timer.IsStartCountDown = false;
        timer.gameObject.SetActive(false);

        DOVirtual.DelayedCall(3, () =>
        {
            if (_curBalloon != null)
            {
                var ball = _curBalloon.gameObject;
                _curBalloon = null;
                Destroy(ball);
            }

            if (RoomOptionParam.Instance.isMasterClientViewer)
            {
                mathBattleStatus.ShowViewerEndGame();
                SetViewer();
                return;
            }

            var result = GetResultPlayer(scoreBoardDto);

            resultPanel.gameObject.SetActive(true);
            resultPanel.Init(result.InvidualScore, _totalBalloon, result.WPM, (int)result.ExpReward,
                (int)result.GoldReward, result.Rank, result.RewardItems);
        });
    }

    /// <summary>
    /// Finds the local user's entry case-insensitively and returns null when they are not on the
    /// board.
    /// </summary>
    private PlayerScoreBoard GetResultPlayer(List<PlayerScoreBoard> scoreBoardDto)
    {
        foreach (var playerScore in scoreBoardDto)
        {
            if (playerScore.DisplayName.ToLower()
                .Equals(Singleton<Config>.Instance.UserInfo.displayName.ToLower()))
            {
                return playerScore;
            }
        }

        return null;
    }

    /// <summary>
    /// Builds a coloured message naming the invitee for each decline reason; any other value keeps
    /// the default text. ACCEPT and NONE show no notification, but the invite item is updated for
    /// every response.
    /// </summary>
    public void HandleInviteRoomResultResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("HandleInviteRoomResultResponse" + messageObj.Data);
        DeclineInviteRoom declineInvite = JsonConvert.DeserializeObject<DeclineInviteRoom>(messageObj.Data.ToString());
        string result = "Không xác định";

        switch (declineInvite.ResponseInvite)
        {
            case ResponseInvite.OFFLINE:
                result = $"<color=yellow>{declineInvite.ReceiverName}</color> đang không trực tuyến";
                break;

            case ResponseInvite.FREE:
                result = $"<color=yellow>{declineInvite.ReceiverName}</color> từ chối vào phòng";
                break;

            case ResponseInvite.IN_SAME_ROOM:
                result = $"<color=yellow>{declineInvite.ReceiverName}</color> đã ở trong phòng";
                break;
            case ResponseInvite.IN_ANOTHER_ROOM:
                result = $"<color=yellow>{declineInvite.ReceiverName}</color> đang trong phòng khác";
                break;
        }

        if (declineInvite.ResponseInvite != ResponseInvite.ACCEPT && declineInvite.ResponseInvite != ResponseInvite.NONE)
            InviteResponseNotification.Instance.SetTextResponseInvite(result);

        mathBattleInvite.UpdateItem(declineInvite.ReceiverName, declineInvite.ResponseInvite);
    }

    #endregion
}
