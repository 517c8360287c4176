/*
 * Runs a single-player typing scene with two flows: typing practice, where the player works
 * through numbered levels of word balloons, and certificate practice or competition, where
 * questions come from the server under one session timer. Start reads GameType from
 * TypingGameCollectData and wires the matching flow. Each question follows the same path:
 * InitBalloon spawns a balloon at transBallIn and tweens it to transBallShow, then enables the
 * input field. Enter or the shoot button runs ShootBallOffline, which records the answer, plays
 * the player's arrow animation and advances through _curIndexQuestion. Server replies come in
 * through the public handler methods, which store or apply the data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DraneTia;
using Brirovel.Common;
using Brirovel.Room;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public partial class TypingGame : MonoBehaviour
{
    /// <summary>
    /// Maps the user's level to the avatar wing frame and level banner sprites applied in
    /// InitPlayer.
    /// </summary>
    [Header("Properties")] 
    [SerializeField] private SOAvatar soAvatar;
    
    [SerializeField] private Button btnStartCertificate;
    [SerializeField] private GameObject userInfo;
    [SerializeField] private TMP_Text gameTitle;
    [SerializeField] private TMP_Text level;
    [SerializeField] private Image frameAvatar;
    [SerializeField] private Image frameLevel;
    [SerializeField] private Image imgHead;
    [SerializeField] private Image imgBody;
    [SerializeField] private Text txtDisplayName;
    [SerializeField] private TypingPlayerPositionControl playerPosition;
    [SerializeField] private TypingPlayer typingPlayerPrefab;
    [SerializeField] private TypingBalloon typingBalloonPrefab;
    [SerializeField] private GameObject arrowPrefab;
    /// <summary>
    /// Read-only access to the arrow prefab for other components; this class never instantiates it.
    /// </summary>
    public GameObject ArrowPrefab
    {
        get => arrowPrefab;
    }
    
    /// <summary>
    /// Shared by both flows: practice sets it again for every balloon, while certificates set it
    /// once per session. OnTimeOver is reassigned on each load to the current flow's handler.
    /// </summary>
    [SerializeField] private TypingTimer timer;
    [SerializeField] private Button btnBack;
    [SerializeField] private TMP_InputField ipfContent;
    [SerializeField] private Button btnShoot;
    
    
    /// <summary>
    /// Balloons are spawned as children of transBallIn at local zero, tween to transBallShow while
    /// the word is typed, then fly to transBallOut and are destroyed.
    /// </summary>
    [Header("Transform control directions")] 
    [SerializeField] private Transform transBallIn;
    [SerializeField] private Transform transBallShow;
    [SerializeField] private Transform transBallOut;

    
    [SerializeField] private GameObject waitingPanel;
    
    [Header("Exit Panel")]
    [SerializeField] private GameObject confirmPopup;
    [SerializeField] private Button btnConfirmPopup;
    [SerializeField] private Button btnClosePopup;
    [SerializeField] private Button btnCancelPopup;

    [Header("Confetti")] 
    [SerializeField] private ParticleSystem confetti;
    
    /// <summary>
    /// The balloon on screen now; it is set to null once destroyed so later truthiness checks skip
    /// it.
    /// </summary>
    private TypingBalloon _curBalloon;
    private bool _canShoot;
    private bool _gameOver;
    private bool _isViewer;
    private bool _isGameStarted;
    private bool _isEndSoon;
    /// <summary>
    /// Balloons spawned so far; each InitBalloon flies any surviving ones out and clears the list
    /// before it adds the new balloon.
    /// </summary>
    private List<TypingBalloon> _cachedBalls = new List<TypingBalloon>();

    private string _curWord;
    private float _timeTyping;
    private int _totalBalloon;
    private int _deltaId;
    private Guid _questionId;
    private int _numberPlayerShot;
    private string _answer;
    private int _indexQuestion = -1;
    /// <summary>
    /// Certificate answers in the order they were given: one per shot, plus the partial answer from
    /// AddLastAnswer. They are sent by SendCertificateResult and cleared only in
    /// ResetDataCertificate.
    /// </summary>
    private List<CertificateQuestion> _answers = new List<CertificateQuestion>();
    
    #region Certificate
    private CertificateData _certificateData;
    /// <summary>
    /// True from the first question batch until EndCertificate or ResetDataCertificate. It decides
    /// whether cancelling the exit popup resumes the timer, whether NextCertificateQuestion
    /// advances, and whether SetCertificateData resets the timer.
    /// </summary>
    private bool _isStartCertificate;
    #endregion
    
    #region Offline
    
    [Space(20)]
    [Header("OFFLINE PROPERTIES")]
    [Space(10)]
    [SerializeField] private GameObject objIntro;
    
    [SerializeField] private GameObject objKeyboard;
    [SerializeField] private GameObject objReward;
    
    [SerializeField] private Button btnReadyOff;
    [SerializeField] private Button btnCancelOff;
    [SerializeField] private Button btnCollapseKeyBoard;
    [SerializeField] private Button btnExpandKeyboard;
    [SerializeField] private Button btnReplay;
    [SerializeField] private TextMeshProUGUI txtReward;
    
    [Header("Result Panel Offline")]
    [SerializeField] private TypingResultOffline resultPanelOffline;
    [SerializeField] private ResultCertificate resultCertificate;
    private TypingPlayer _playerOffline;
    /// <summary>
    /// Indexes _dataBalloonOffline in practice and _certificateData.questions in certificate modes.
    /// </summary>
    private int _curIndexQuestion;
    private int _scoreOffline;
    /// <summary>
    /// Balloons in the current practice round, capped by the data length in
    /// HandleDataBalloonOffline.
    /// </summary>
    private int _numberQuestion;
    /// <summary>
    /// Minimum score needed to pass the level, compared in SendDataResult.
    /// </summary>
    private int _numberPass;
    /// <summary>
    /// Index into the local level list; InitData refreshes it from TypingGameCollectData.
    /// </summary>
    private int _lastestLevel;
    
    private DraneTia.TypingData _ballonData = new DraneTia.TypingData();
    private List<Ballons> _dataBalloonOffline = new List<Ballons>();
    private List<DraneTia.TypingData> _dataBalloons = new List<DraneTia.TypingData>();
    /// <summary>
    /// Seconds summed over every practice balloon, whether it was shot or timed out.
    /// </summary>
    private float _totalTime;
    /// <summary>
    /// Seconds summed only over shot balloons; this is the time base for WPMOffline.
    /// </summary>
    private float _totalTimeCorrect;
    /// <summary>
    /// Weighted character count of shot words from TotalCorrectChar; this is the numerator for
    /// WPMOffline.
    /// </summary>
    private float _totalCharCorrect;
    [SerializeField] private Transform transArrowMiss;
    [SerializeField] private Transform transArrowCorrect;
    /// <summary>
    /// Computed in SendDataResult and later passed to the result panel.
    /// </summary>
    private bool _canPassLevel;
    #endregion
    

    #region Mono Behaviours
    /// <summary>
    /// Points to the most recently awakened instance; another instance overwrites it in its Awake.
    /// </summary>
    public static TypingGame Instance;
    private void Awake()
    {
        Instance = this;
        Singleton<Config>.Instance.SceneStatus = SceneStatus.IN_TYPING_GAME;
    }
    /// <summary>
    /// Common listeners are wired first, then the mode-specific setup. Other game types get only
    /// the common setup.
    /// </summary>
    private void Start()
    {
        InitForAllGameType();

        TypingGameType gameType = Singleton<TypingGameCollectData>.Instance.GameType;
        switch (gameType)
        {
            case TypingGameType.TYPING_PRACTICE:
                InitTypingPractice();
                break;
            case TypingGameType.CERTIFICATE_PRACTICE:
            case TypingGameType.CERTIFICATE_COMPETITION:
                InitCertificatePractice();
                break;
        }
    }
    #endregion
    
    #region Init

    private void InitForAllGameType()
    {
        Singleton<Config>.Instance.SetNotUseKeyCode();
        btnBack.onClick.AddListener(OnClickBack);
        btnShoot.onClick.AddListener(OnClickShoot);
        btnConfirmPopup.onClick.AddListener(OnClickConfirm);
        btnCancelPopup.onClick.AddListener(OnClickCancel);
        btnClosePopup.onClick.AddListener(OnClickCancel);
        btnCollapseKeyBoard.onClick.AddListener(OnClickCollapseKeyboard);
        btnReplay.onClick.AddListener(OnClickReplay);
    }

    /// <summary>
    /// Clears the text on both enable and disable, so each balloon starts with an empty field. When
    /// enabling, it also focuses the field so the user can type without clicking.
    /// </summary>
    private void SetStateInputField(bool active)
    {
        ipfContent.interactable = active;
        ipfContent.text = string.Empty;
        ipfContent.ProcessEvent(Event.KeyboardEvent("backspace"));
        if(active)
        {
            ipfContent.Select();
            ipfContent.ActivateInputField();
        }
    }
    #endregion
    
    #region Logic on Classic Game

    /// <summary>
    /// Enter fires a shot only while the button is interactable. OnClickShoot disables the button
    /// straight away, so repeated presses during the arrow animation are ignored.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) ||
            Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (btnShoot.interactable)
            {
                btnShoot.onClick.Invoke();
            }
        }
        
        // On release the field is refocused, because submitting with Enter can leave a TMP input
        // field deactivated.
        if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter))
        {
            if (ipfContent.interactable)
            {
                ipfContent.Select();
                ipfContent.ActivateInputField();
            }
        }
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
    /// In typing practice the exit tween takes 0.5 s and in certificate modes 0.05 s. At its end
    /// the balloon's GameObject is destroyed and then the callback runs. A null balloon runs the
    /// callback at once, so callers can chain the next spawn either way.
    /// </summary>
    private void MoveBalloonToOut(TypingBalloon balloon, Action callback = null)
    {
        if (balloon != null)
        {
            
            TypingBalloon ball = balloon;
            balloon = null;
            float time = 0.05f;
            if (Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.TYPING_PRACTICE)
            {
                time = 0.5f;
            }
            ball.transform.DOMove(transBallOut.position, time).SetEase(Ease.Linear).OnComplete(() =>
            {
                Destroy(ball.gameObject);
                callback?.Invoke();
            });
        }
        else
        {
            callback?.Invoke();
        }
    }
    #endregion

    #region OnClick
    /// <summary>
    /// Pauses the countdown while the exit confirmation is open.
    /// </summary>
    public void OnClickBack()
    {
        timer.IsStartCountDown = false;

        confirmPopup.SetActive(true);
    }

    /// <summary>
    /// Disables the button and the field before the shot so it cannot fire twice while the
    /// animation plays. Every mode routes through ShootBallOffline.
    /// </summary>
    private void OnClickShoot()
    {
        btnShoot.interactable = false;
        ipfContent.interactable = false;
        
        ShootBallOffline();
    }

    /// <summary>
    /// The countdown resumes only while a certificate is running.
    /// </summary>
    public void OnClickCancel()
    {
        if (_isStartCertificate)
        {
            timer.IsStartCountDown = true;
        }
        confirmPopup.SetActive(false);
    }
    
    /// <summary>
    /// Disables the popup buttons, shows the waiting panel, resets room options and leaves the
    /// scene for the main game.
    /// </summary>
    public void OnClickConfirm()
    {
        btnConfirmPopup.interactable = false;
        btnCancelOff.interactable = false;
        ShowWaitingPanel();
        RoomOptionParam.Instance.ResetRoomOptions();
        RoomManager.Instance.GoBackToMainGame();
    }
    #endregion
  
    
    #region Certificate
    /// <summary>
    /// Shared by both certificate modes: nothing starts until the start button is pressed. The
    /// keyboard is shown only in certificate practice, and the title is overwritten for that mode.
    /// </summary>
    private void InitCertificatePractice()
    {
        btnStartCertificate.gameObject.SetActive(true);
        btnStartCertificate.onClick.AddListener(OnClickBtnStartCertificate);
        btnBack.gameObject.SetActive(true);
        InitPlayer();
        // This listener is registered only in certificate modes, so space collapsing and
        // shoot-button syncing do not apply in practice.
        ipfContent.onValueChanged.AddListener(BlockTwoSpaceAndTwoEnter);

        gameTitle.gameObject.SetActive(true);
        gameTitle.text = "Thi chứng chỉ";
        if (Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.CERTIFICATE_PRACTICE)
        {
            objKeyboard.SetActive(true);
            gameTitle.text = "Thi thử chứng chỉ";
        }
    }
    
    private void OnClickBtnStartCertificate()
    {
        btnStartCertificate.gameObject.SetActive(false);
        OnLoadCertificate();
    }

    
    /// <summary>
    /// Collapses runs of spaces step by step. For example, "a   b" becomes "a  b" and then "a b".
    /// It then makes the shoot button follow the field's interactable state, so the button is live
    /// whenever typing is allowed.
    /// </summary>
    private void BlockTwoSpaceAndTwoEnter(string s)
    {
        while (s.Contains("  "))
        {
            s = s.Replace("  ", " ");
        }
        ipfContent.text = s;
        btnShoot.interactable = ipfContent.interactable;
    }

    /// <summary>
    /// Reuses the offline counter reset, then holds the timer until questions arrive.
    /// CertificateDataHandle passes a question response to SetCertificateData. Running out of time
    /// ends the whole certificate.
    /// </summary>
    private void OnLoadCertificate()
    {
        ResetDataOffline();
        timer.IsStartCountDown = false;
        API.GetQuestionCertificate();
        ShowUICertificate();
        timer.OnTimeOver = () =>
        {
            EndCertificate();
        };
    }

    /// <summary>
    /// Records any partial answer before stopping, then clears _isStartCertificate so a pending
    /// NextCertificateQuestion returns early. After one second it removes the balloon, hides the UI
    /// and sends the results.
    /// </summary>
    private void EndCertificate()
    {
        AddLastAnswer();
        btnReplay.gameObject.SetActive(false);
        timer.IsStartCountDown = false;
        _isStartCertificate = false;
        DOVirtual.DelayedCall(1, () =>
        {
            if(_curBalloon != null)
            {
                GameObject obj = _curBalloon.gameObject;
                _curBalloon = null;
                Destroy(obj);
            }
            HideUI();
            SendCertificateResult();
        });
    }

    /// <summary>
    /// Only runs while a balloon is waiting for input. It keeps the completed words by dropping
    /// characters from the end up to and including the last space. For example, "hello wor" becomes
    /// "hello". Text with no space, such as "hel", is dropped entirely and nothing is added.
    /// </summary>
    private void AddLastAnswer()
    {
        if (ipfContent.interactable)
        {
            string lastAnswer = ipfContent.text;
            while (lastAnswer.Length > 0)
            {
                char lastChar = lastAnswer[^1];
                lastAnswer = lastAnswer.Remove(lastAnswer.Length - 1);
                if (lastChar == ' ')
                {
                    break;
                }
            }
            lastAnswer = lastAnswer.Trim();
            if(lastAnswer.Length > 0)
            {
                // The answer is written onto the question object itself, which is then added to
                // _answers.
                CertificateQuestion q = _certificateData.questions[_curIndexQuestion];
                q.answer = lastAnswer;
                _answers.Add(q);
            }
        }
    }

    /// <summary>
    /// On the first batch it shows the timer and sets it to timeSetting. Later batches, fetched
    /// when the questions run out, keep the running time and only resume the countdown. Questions
    /// are decrypted in place before use.
    /// </summary>
    private void SetCertificateData(CertificateData certificateData)
    {
        if (!_isStartCertificate)
        {
            timer.gameObject.SetActive(true);
            timer.SetTimer(certificateData.timeSetting);
            Debug.LogError("Set time" + certificateData.timeSetting);
        }

        timer.IsStartCountDown = true;
        _isStartCertificate = true;
        _certificateData = certificateData;
        foreach (var q in _certificateData.questions)
        {
            q.question = AesCrypto.DecryptString(q.question);
        }

        // Resetting to 0 also releases the wait loop in IE_ShowQuestion. For example, with 10
        // questions the index reaches 10, a new batch is requested, and when it arrives the index
        // becomes 0 and the coroutine shows the new first question.
        _curIndexQuestion = 0;
        HandleCertificateData();
    }

    /// <summary>
    /// Because ResetDataCertificate clears _isStartCertificate, the next question batch sets the
    /// timer up from scratch.
    /// </summary>
    public void PlayAgainCertificate()
    {
        resultPanelOffline.gameObject.SetActive(false);
        ResetDataCertificate();
        
        timer.IsStartCountDown = false;
        API.GetQuestionCertificate();
        BlockReplayButton();
        ShowUICertificate();
    }

    private void HandleCertificateData()
    {
        InitBalloon(_certificateData.questions[_curIndexQuestion]);
    }
    
    /// <summary>
    /// Certificate version: there is no per-question timer, and the balloon arrives in 0.1 s. The
    /// field is disabled during the flight and re-enabled with focus when the balloon arrives.
    /// </summary>
    private void InitBalloon(CertificateQuestion certificateQuestion)
    {
        if (_cachedBalls.Count > 0)
        {
            foreach (var b in _cachedBalls)
            {
                if (b == null) continue;
                TypingBalloon ball = b;
                MoveBalloonToOut(ball, () =>
                {
                    Destroy(ball);
                });
            }
            _cachedBalls.Clear();
        }

        _curBalloon = Instantiate(typingBalloonPrefab, transBallIn);
        _curBalloon.transform.localPosition = Vector3.zero;
        _curWord = certificateQuestion.question;
        Debug.LogError("EDG _curWord: " + _curWord);
        _curBalloon.SetText(_curWord);
        _cachedBalls.Add(_curBalloon);
        // CONTENT_CACHE is a shared static, so other code can read the word currently shown.
        TypingConfig.CONTENT_CACHE = _curWord = certificateQuestion.question;

        SetStateInputField(false);
        _curBalloon.transform.DOMove(transBallShow.position, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            _canShoot = true;
            btnShoot.interactable = true;
            SetStateInputField(true);
        });
    }
    
    /// <summary>
    /// Leaves _certificateData as it is; SetCertificateData replaces it when new questions arrive.
    /// </summary>
    private void ResetDataCertificate()
    {
        ipfContent.text = string.Empty;
        _curIndexQuestion = 0;
        _isStartCertificate = false;
        _answers.Clear();
    }
    
    /// <summary>
    /// Ignored once the certificate has ended. When the index passes the last question, the timer
    /// pauses and a new batch is requested. The coroutine then waits for it before showing
    /// anything.
    /// </summary>
    public void NextCertificateQuestion()
    {
        if (!_isStartCertificate)
        {
            return;
        }

        _curIndexQuestion++;
        if (_curIndexQuestion == _certificateData.questions.Count)
        {
            timer.IsStartCountDown = false;
            API.GetQuestionCertificate();
        }
        StartCoroutine(IE_ShowQuestion());
    }
    
    /// <summary>
    /// Polls once per frame until the index is back inside the question list, which happens when
    /// SetCertificateData resets it.
    /// </summary>
    IEnumerator IE_ShowQuestion()
    {
        while (_curIndexQuestion >= _certificateData.questions.Count)
        {
            yield return null;
        }
        // A short pause before the next balloon. If a balloon is still on screen it flies out
        // first, and the spawn happens in its callback.
        DOVirtual.DelayedCall(0.15f, () =>
        {
            if (_curBalloon)
            {
                TypingBalloon ball = _curBalloon;
                MoveBalloonToOut(ball, () =>
                {
                    InitBalloon(_certificateData.questions[_curIndexQuestion]);
                });
            }
            else
            {
                InitBalloon(_certificateData.questions[_curIndexQuestion]);
            }
        });
    }
    
    #endregion     
    
    #region Typing Practice

    /// <summary>
    /// The replay button is shown only in certificate practice, not in competition.
    /// </summary>
    private void ShowUICertificate()
    {
        userInfo.gameObject.SetActive(true);
        ipfContent.gameObject.SetActive(true);
        btnShoot.gameObject.SetActive(true);
        if (Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.CERTIFICATE_PRACTICE)
        {
            btnReplay.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Practice waits on the intro panel; Ready starts the round and Cancel leaves the scene.
    /// </summary>
    private void InitTypingPractice()
    {
        objIntro.SetActive(true);
        btnReadyOff.onClick.AddListener(OnClickReady);
        btnCancelOff.onClick.AddListener(OnClickCancelOff);
    }

    private void OnClickReady()
    {
        btnCancelOff.interactable = false;
        btnReadyOff.interactable = false;
        objIntro.SetActive(false);
        OnLoadGameTypingPractice();
    }
    
    private void OnClickCancelOff()
    {
        btnCancelOff.interactable = false;
        btnReadyOff.interactable = false;
        OnClickConfirm();
    }

    /// <summary>
    /// Running out of time on a balloon skips to the next one without scoring.
    /// </summary>
    private void OnLoadGameTypingPractice()
    {
        gameTitle.text = "Luyện tập đánh máy";
        ResetDataOffline();
        InitData();
        ShowUIOffline();
        InitPlayer();
        timer.OnTimeOver = () =>
        {
            NextBalloonOverTimeOffline();
        };
    }

    /// <summary>
    /// Builds the local player's avatar from the user info and equipped skins. A missing head or
    /// body skin entry leaves the key as null. The resulting TypingGamePlayer is always marked as
    /// room owner and rendered in slot 0.
    /// </summary>
    private void InitPlayer()
    {
        InfoAvatar infoAvatar = soAvatar.Get(Singleton<Config>.Instance.UserInfo.level);
        frameAvatar.sprite = infoAvatar.Wing;
        frameLevel.sprite = infoAvatar.Banner;

        Singleton<SkinManager>.Instance.SkinUsers.TryGetValue(Brirovel.Common.Enum.BodyPositionEnum.HEAD, out string head);
        Singleton<SkinManager>.Instance.SkinUsers.TryGetValue(Brirovel.Common.Enum.BodyPositionEnum.UPPER_BODY, out string body);
        
        imgHead.sprite = Singleton<Config>.Instance.GetImageAvatarHead(head);
        imgBody.sprite = Singleton<Config>.Instance.GetImageAvatarUppberBody(body);
        level.text  = Singleton<Config>.Instance.UserInfo.level.ToString();
        txtDisplayName.text = Singleton<Config>.Instance.UserInfo.displayName;
        userInfo.SetActive(true);
        TypingGamePlayer typingGamePlayer = new TypingGamePlayer();
        typingGamePlayer.UserId = Singleton<Config>.Instance.UserData.data.id;
        typingGamePlayer.DisplayName = Singleton<Config>.Instance.UserInfo.displayName;
        typingGamePlayer.DisplayName = Singleton<Config>.Instance.UserInfo.displayName;
        WorldPlayer worldPlayer = Singleton<Config>.Instance.MyPlayer;
        typingGamePlayer.CharacterEquipments = worldPlayer.GetCharacterEquipments();
        typingGamePlayer.CharacterIndex = Singleton<Config>.Instance.UserInfo.lastSelectedCharacterIndex;
        typingGamePlayer.IsRoomOwner = true;
        RenderPlayer(typingGamePlayer);
    }

    /// <summary>
    /// Seven slot positions are computed, but only slot 0 receives a player.
    /// </summary>
    private void RenderPlayer(TypingGamePlayer keyPlayer)
    {
        playerPosition.GetPositionPlayers(7);
        
        _playerOffline = Instantiate(typingPlayerPrefab, playerPosition.GetPostion(0));
        _playerOffline.transform.localPosition = Vector3.zero;
        _playerOffline.Init(0, keyPlayer.CharacterEquipments, keyPlayer.DisplayName, keyPlayer.IsRoomOwner);
        _playerOffline.HideUIOffline();
    }
    #endregion


    #region Typing Practice Offline   

    /// <summary>
    /// Clears per-round counters only. The level, _answers and the loaded balloon data are kept.
    /// </summary>
    private void ResetDataOffline()
    {
        ipfContent.text = string.Empty;
        _curIndexQuestion = 0;
        _scoreOffline = 0;
        _numberQuestion = 0;
        _numberPass = 0;
        _totalTime = 0;
        _totalTimeCorrect = 0;
        _totalCharCorrect = 0;
    }

    /// <summary>
    /// A pass advances the level both locally and in TypingGameCollectData. InitData then receives
    /// isPassLevel, so a replay without a pass reuses the current data beyond the local levels.
    /// </summary>
    public void PlayAgainOffline(bool isPassLevel = false)
    {
        if (isPassLevel)
        {
            Singleton<TypingGameCollectData>.Instance.LastestLevel = ++_lastestLevel;
        }
        
        resultPanelOffline.gameObject.SetActive(false);
        ResetDataOffline();
        BlockReplayButton();
        ShowUIOffline();
        InitData(isPassLevel);
    }

    /// <summary>
    /// Levels below MAX_LEVEL_TYPING_OFFLINE come from the local list indexed by level. At or above
    /// it, a passed level requests fresh random data under a new Guid, while a replay reuses
    /// _ballonData. The default of true means the first load beyond the local levels always
    /// requests data.
    /// </summary>
    private void InitData(bool passLevel = true)
    {
        if (Singleton<TypingGameCollectData>.Instance != null)
        {
            _lastestLevel = Singleton<TypingGameCollectData>.Instance.LastestLevel;
        }

        if (_lastestLevel < TypingConfig.MAX_LEVEL_TYPING_OFFLINE)
        {
            _dataBalloons = ReadData.Instance.DataBalloon();
            _ballonData = _dataBalloons[_lastestLevel];
            HandleDataBalloonOffline();
        }
        else
        {
            if(passLevel)
            {
                // TypingDataHandle decrypts a response of this kind and passes it to
                // SetBalloonData.
                API.GetRandomTypingData(Guid.NewGuid().ToString());
            } else
            {
                SetBalloonData(_ballonData);
            }
        }
    }
    
    private void SetBalloonData(DraneTia.TypingData data)
    {
        _ballonData = data;
        HandleDataBalloonOffline();
    }

    /// <summary>
    /// Caps the question count to the available balloons. For example, numberOfQuestion 10 with 8
    /// balloons gives 8, so the index never runs past the list.
    /// </summary>
    private void HandleDataBalloonOffline()
    {
        _dataBalloonOffline = _ballonData.ballons;
        _numberQuestion = Mathf.Min(_ballonData.numberOfQuestion, _dataBalloonOffline.Count);
        _numberPass = _ballonData.numberOfCorrectWordsToPass;
        _curIndexQuestion = 0;
        SetTextReward();
        InitBalloon(_dataBalloonOffline[_curIndexQuestion]);
    }
    
    
    /// <summary>
    /// Practice version: each balloon sets its own time limit. The countdown starts only when the 1
    /// s arrival tween ends, so flight time is not counted.
    /// </summary>
    private void InitBalloon(Ballons balloon)
    {
        if (_cachedBalls.Count > 0)
        {
            foreach (var b in _cachedBalls)
            {
                if (b == null) continue;
                TypingBalloon ball = b;
                MoveBalloonToOut(ball, () =>
                {
                    Destroy(ball);
                });
            }
            _cachedBalls.Clear();
        }
        _curBalloon = Instantiate(typingBalloonPrefab, transBallIn);
        _curBalloon.transform.localPosition = Vector3.zero;
        _curWord = balloon.content;
        Debug.LogError("EDG _curWord: " + _curWord);
        _curBalloon.SetText(_curWord);
        _cachedBalls.Add(_curBalloon);
        TypingConfig.CONTENT_CACHE = balloon.content;
        timer.SetTimer(balloon.time);

        SetStateInputField(false);
        _curBalloon.transform.DOMove(transBallShow.position, 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            _canShoot = true;
            btnShoot.interactable = true;
            timer.IsStartCountDown = true;
            SetStateInputField(true);
        });
    }
    
    /// <summary>
    /// In certificate modes the trimmed text is stored as the answer. The field is then replaced
    /// with the target word, and this shot's timer time and weighted characters are added to the
    /// WPM totals. Once the arrow animation ends, the balloon is destroyed, confetti plays, the
    /// score rises by one and the flow advances. The typed text is not compared with the word here.
    /// </summary>
    private void ShootBallOffline()
    {
        if (Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.CERTIFICATE_PRACTICE ||
            Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.CERTIFICATE_COMPETITION)
        {
            string a = ipfContent.text.Trim();
            CertificateQuestion q = _certificateData.questions[_curIndexQuestion];
            q.answer = a;
            _answers.Add(q);
        }
        ipfContent.text = _curWord;
        BlockReplayButton();
        _totalTimeCorrect += timer.DeltaTime;
        Debug.LogError("EDG _totalTimeCorrect Shot: " + _totalTimeCorrect);
        TotalCorrectChar(_curWord);
        _playerOffline.SetShootAnimation(transArrowCorrect, () =>
        {
            if (_curBalloon)
            {
                Destroy(_curBalloon.gameObject);
                _curBalloon = null;
            }

            PlayConfetti();
            SetScoreOffline(1);
            switch (Singleton<TypingGameCollectData>.Instance.GameType)
            {
                case TypingGameType.TYPING_PRACTICE:
                    NextBalloonOffline();
                    break;
                case TypingGameType.CERTIFICATE_PRACTICE:
                case TypingGameType.CERTIFICATE_COMPETITION:
                    NextCertificateQuestion();
                    break;
            }
        });
    }

    /// <summary>
    /// Adds this balloon's time and advances the index. When the last balloon is done, it shows
    /// results instead of spawning. A shot balloon has already been destroyed, so this usually
    /// takes the else branch after a 1.5 s pause.
    /// </summary>
    public void NextBalloonOffline()
    {
        timer.IsStartCountDown = false;
        _curIndexQuestion++;
        _totalTime += timer.DeltaTime;

        if (_curIndexQuestion == _numberQuestion)
        {
            ShowResultOffline();
            return;
        }
        DOVirtual.DelayedCall(1.5f, () =>
        {
            if (_curBalloon)
            {
                TypingBalloon ball = _curBalloon;
                MoveBalloonToOut(ball, () =>
                {
                    InitBalloon(_dataBalloonOffline[_curIndexQuestion]);
                });
            }
            else
            {
                InitBalloon(_dataBalloonOffline[_curIndexQuestion]);
            }
        });
    }
    
    /// <summary>
    /// Timeout path: no score, and the shoot button is disabled at once. The next balloon follows
    /// without the 1.5 s pause.
    /// </summary>
    public void NextBalloonOverTimeOffline()
    {
        timer.IsStartCountDown = false;
        _curIndexQuestion++;
        _totalTime += timer.DeltaTime;

        if (_curIndexQuestion == _numberQuestion)
        {
            ShowResultOffline();
            return;
        }
        SetStateButtonShoot(false);
        if (_curBalloon)
        {
            TypingBalloon ball = _curBalloon;
            MoveBalloonToOut(ball, () =>
            {
                InitBalloon(_dataBalloonOffline[_curIndexQuestion]);
            });
        }
        else
        {
            InitBalloon(_dataBalloonOffline[_curIndexQuestion]);
        }
    }
    
    /// <summary>
    /// Works on the lowercased word and adds the per-character weight that ReadData gives for each
    /// character. For example, if c, a and t each weigh 1, "Cat" adds 3.
    /// </summary>
    private void TotalCorrectChar(string curWord)
    {
        if (!string.IsNullOrEmpty(curWord))
        {
            curWord = curWord.ToLower();
            for (int i = 0; i < curWord.Length; i++)
            {
                int numOfChar = ReadData.Instance.GetNumOfChar(curWord[i]);
                _totalCharCorrect += numOfChar;
            }
        }
    }

    /// <summary>
    /// Standard words per minute, counting five characters as one word. For example, 250 characters
    /// over 120 s gives 250 / 5 / 2 = 25. Either total being zero returns 0 and avoids a division
    /// by zero.
    /// </summary>
    private double WPMOffline()
    {
        Debug.LogError("EDG _totalCharCorrect: " + _totalCharCorrect);
        Debug.LogError("EDG _totalTimeCorrect: " + _totalTimeCorrect);
        if(_totalCharCorrect == 0 || _totalTimeCorrect == 0)
            return 0;

        return _totalCharCorrect / 5 / (_totalTimeCorrect / 60);
    }

    /// <summary>
    /// The result request goes out first, so the reply can arrive during the 1 s delay. The balloon
    /// is then removed and the panel waits for the reward.
    /// </summary>
    private void ShowResultOffline()
    {
        SendDataResult();

        DOVirtual.DelayedCall(1f, () =>
        {
            if(_curBalloon != null)
            {
                GameObject obj = _curBalloon.gameObject;
                _curBalloon = null;
                Destroy(obj);
            }
            StartCoroutine(IE_ShowResultPanelOffline());
            HideUI();
        });
    }

    /// <summary>
    /// The level passes when the score reaches the threshold. For example, 7 out of 10 with a
    /// threshold of 7 passes. ResultDataHandle stores the server's reward reply.
    /// </summary>
    private void SendDataResult()
    {
        _canPassLevel = _scoreOffline >= _numberPass;
        String data = JsonConvert.SerializeObject(new TypingResultDataOffline()
        {
            level = _lastestLevel,
            correctWords = 1000,
            typingSpeed = 1000,
            wpm = (int)WPMOffline(),
            typingStatistic = "[]",
            pass = _canPassLevel,
            typingContext = TypingContext.Training
        });
        API.SendTypingResult(data, ResultDataHandle);
    }
    /// <summary>
    /// Waits a frame at a time until ResultDataHandle has stored the reward. The reward is cleared
    /// after display so the next round waits for its own reply.
    /// </summary>
    private IEnumerator IE_ShowResultPanelOffline()
    {
        while (Singleton<TypingGameCollectData>.Instance.RewardTypingOffline == null)
        {
            yield return null;
        }
        RewardTypingOffline rewards = Singleton<TypingGameCollectData>.Instance.RewardTypingOffline;

        resultPanelOffline.gameObject.SetActive(true);
        resultPanelOffline.Init(_canPassLevel, _numberQuestion, _numberPass, _scoreOffline,
                                (int)WPMOffline(), rewards.expReward, rewards.goldReward);
        Singleton<TypingGameCollectData>.Instance.RewardTypingOffline = null;
    }

    /// <summary>
    /// Shows progress as score over total, for example "3/10".
    /// </summary>
    private void SetScoreOffline(int score = 1)
    {
        _scoreOffline += score;
        txtReward.text = _scoreOffline + "/" + _numberQuestion;
    }

    private void OnClickCollapseKeyboard()
    {
    }


    private void OnClickReplay()
    {
        if(Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.TYPING_PRACTICE)
        {
            PlayAgainOffline();
        }
        else
        {
            PlayAgainCertificate();
        }
    }

    /// <summary>
    /// Locks replay for two seconds after each shot or restart. As async void, its caller does not
    /// wait for it.
    /// </summary>
    private async void BlockReplayButton()
    {
        btnReplay.interactable = false;
        await UniTask.Delay(TimeSpan.FromSeconds(2));
        btnReplay.interactable = true;
    }

    private void ShowUIOffline()
    {
        btnBack.gameObject.SetActive(true);
        timer.gameObject.SetActive(true);
        gameTitle.gameObject.SetActive(true);
        ipfContent.gameObject.SetActive(true);
        btnShoot.gameObject.SetActive(true);
        btnReplay.gameObject.SetActive(true);
        objKeyboard.SetActive(true);
        objReward.SetActive(true);
    }

    /// <summary>
    /// Hides the play controls and the timer but keeps the title, back button and user info
    /// visible.
    /// </summary>
    private void HideUI()
    {
        ipfContent.gameObject.SetActive(false);
        btnShoot.gameObject.SetActive(false);
        btnReplay.gameObject.SetActive(false);
        objKeyboard.SetActive(false);
        objReward.SetActive(false);
        timer.gameObject.SetActive(false);
    }

    private void SetTextReward()
    {
        txtReward.text = "0/" + _numberQuestion;
    }

    private void SetStateButtonShoot(bool isActive)
    {
        btnShoot.interactable = isActive;
    }


    /// <summary>
    /// Decrypts each balloon's content in place before the data is applied.
    /// </summary>
    public void TypingDataHandle(string res)
    {
        DataAPI<DraneTia.TypingData> dataTyping = JsonConvert.DeserializeObject<DataAPI<DraneTia.TypingData>>(res);
        foreach (var question in dataTyping.data.ballons)
        {
            question.content = AesCrypto.DecryptString(question.content);
        }
        SetBalloonData(dataTyping.data);
    }
    
    
    /// <summary>
    /// Storing the reward here is what ends the wait in IE_ShowResultPanelOffline.
    /// </summary>
    public void ResultDataHandle(string res)
    {
        DataAPI<RewardTypingOffline> dataRewardOffline = JsonConvert.DeserializeObject<DataAPI<RewardTypingOffline>>(res);
        Singleton<TypingGameCollectData>.Instance.RewardTypingOffline = dataRewardOffline.data;
    }

    /// <summary>
    /// The context is TryContest for practice and Contest for competition. With no answers, a zero
    /// result is shown locally and nothing is sent. Otherwise every question and answer is
    /// encrypted in place before serialising.
    /// </summary>
    private void SendCertificateResult()
    {
        TypingContext context = TypingContext.Contest;
        if (Singleton<TypingGameCollectData>.Instance.GameType == TypingGameType.CERTIFICATE_PRACTICE)
        {
            context = TypingContext.TryContest;
        }
        Debug.LogError("SendCertificateResult answers " + JsonConvert.SerializeObject(_answers));
        Debug.LogError("SendCertificateResult typingContext " + context);
        if (_answers.Count == 0)
        {
            resultCertificate.gameObject.SetActive(true);
            resultCertificate.Init(0, 0, 0, 0);
            return;
        }
        foreach (var data in _answers)
        {
            data.question = AesCrypto.EncryptString(data.question);
            data.answer = AesCrypto.EncryptString(data.answer);
        }
        
        string json = JsonConvert.SerializeObject(new TypingResultDataOffline()
        {
            typingContext = context,
            answerQuestions = _answers
        });
        Debug.LogError("SendCertificateResult json " + json);
        API.SendTypingResult(json, ResultCertificateDataHandle);
    }

    /// <summary>
    /// Unwraps the question batch and starts or continues the certificate through
    /// SetCertificateData.
    /// </summary>
    public void CertificateDataHandle(string res)
    {
        Debug.LogError("CertificateDataHandle " + res);
        DataAPI<DraneTia.CertificateData> certificateData = JsonConvert.DeserializeObject<DataAPI<DraneTia.CertificateData>>(res);
        SetCertificateData(certificateData.data);
    }
    
    /// <summary>
    /// On success it shows the server's WPM, accuracy and rewards. Otherwise it shows the server
    /// message in lowercase as a notice.
    /// </summary>
    public void ResultCertificateDataHandle(string res)
    {
        Debug.LogError("ResultCertificateDataHandle " + res);
        DataAPI<DraneTia.RewardCertificate> certificateData = JsonConvert.DeserializeObject<DataAPI<DraneTia.RewardCertificate>>(res);
        if (certificateData.success)
        {
            RewardCertificate rewards = certificateData.data;
            resultCertificate.gameObject.SetActive(true);
            resultCertificate.Init(rewards.wpm, rewards.accuracy, rewards.expReward, rewards.goldReward);
        }
        else
        {
            Singleton<Notice>.Instance.Show(certificateData.message.ToLower());
        }
    }
    
    #endregion
}
