/*
 * Runs one round of the typing game. It draws questions at random from the current level, shows
 * each as a balloon with an arrow and a countdown, and checks the typed answer when the confirm
 * button or Enter is pressed. Answer checks and timeouts only set the static TypingState;
 * ManagerTypingState, run each frame from Update, then scores, destroys the balloon and arrow and
 * calls SetCurrentWord. SetCurrentWord either draws the next question or ends the round through
 * GameController.SetGameState(Over). IME composition text is tracked so text still being composed
 * is kept when editing ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public enum TypingText
{
    None,
    Correct,
    Incorrect,
    TimeOut,
    Idle,
    ShowAnswear
}

public class GamePanelController : MonoBehaviour
{
    [Header("Text")] public Text ScoreText;

    public Text NamePlayer;
    public Text LevelText;
    public Text CountDownText;
    public static TypingText TypingState;
    public float TimeTotal;
    private float TimeEnd;

    public TMP_InputField wordInput;
    public Button buttonConfirm;
    public TMP_Text wordOutput;
    public GameObject balloonPrefab;
    public GameObject arrowPrefab;
    public GameObject arrowPut;

    public bool timerIsRunning;
    [Space] [Header("Game Play")] private float timeRemaining = 600;
    private List<ConfigLevel> configsLevel;
    private List<Questions> currentWord;
    public Action<int> CountDownAction;
    private List<Questions> tempWord;
    private string remainingWord;

    public static int NumberOfWord;
    private bool checkWordInput;
    private int indexQuestion = 0;
    public static GamePanelController Instance;
    private string ime;
    private float CountDownTime;
    private GameObject obj;
    private GameObject arrow;
    private string currentAnswear;

    private void Start()
    {
        Instance = this;

        InitData();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void Update()
    {
        // While an IME composition is open, ime holds the field text with the pending composition
        // inserted before the caret, so the onEndEdit listener in InitData can put it back into
        // the field.
        if (Input.compositionString != "")
        {
            ime = wordInput.text;
            ime = ime.Insert(wordInput.caretPosition - Input.compositionString.Length, Input.compositionString);
        }

        ManagerTypingState();
        if (Input.GetKeyDown(KeyCode.Return))
        {
            if (buttonConfirm.interactable)
            {
                buttonConfirm.onClick.Invoke();
                wordInput.Select();
            }
        }
    }


    private void TimeCountDown()
    {
        if (timerIsRunning)
        {
            if (timeRemaining > 0)
            {
                timeRemaining -= Time.deltaTime;
                DisplayTime(timeRemaining);
            }
            else
            {
                Debug.Log("Time has run out!");
                timeRemaining = 0;
                timerIsRunning = false;
            }
        }
    }

    private IEnumerator CountDownTimer(float time)
    {
        CountDownTime = time;
        TimeEnd = time;
        DisplayTime(CountDownTime);

        // For a 3-second question the loop runs with CountDownTime 3, 2, 1 and 0, waiting a second
        // each, so TimeOut is set about four seconds after the start.
        while (CountDownTime >= 0)
        {
            DisplayTime(CountDownTime);
            yield return new WaitForSeconds(1f);
            CountDownTime--;
        }

        TypingState = TypingText.TimeOut;
    }

    private void DisplayTime(float timeToDisplay)
    {
        // Adding one second means a remaining time of 0 still shows 00:01, and 59 shows 01:00.
        timeToDisplay += 1;

        float minutes = Mathf.FloorToInt(timeToDisplay / 60);
        float seconds = Mathf.FloorToInt(timeToDisplay % 60);
        CountDownText.text = $"{minutes:00}:{seconds:00}";
    }


    private void ManagerTypingState()
    {
        switch (TypingState)
        {
            case TypingText.None:
                wordInput.Select();
                wordInput.ActivateInputField();
                break;
            case TypingText.Correct:
                // The button stays off until the next question's SetInteracableButton turns it
                // back on two seconds after that question appears.
                buttonConfirm.interactable = false;
                GameController.Score += 1;
                StartCoroutine(WaitToDestroyBallon());
                // Adds the seconds used on this question; Incorrect below adds the full allotted
                // time instead, and TimeOut adds nothing.
                TimeTotal += TimeEnd - CountDownTime;
                TypingState = TypingText.None;
                break;
            case TypingText.Incorrect:
                // Stopping all coroutines cancels the running countdown and any pending button
                // re-enable before the next question starts its own.
                StopAllCoroutines();
                Destroy(arrow);
                Destroy(obj);
                SetCurrentWord();
                TimeTotal += TimeEnd;
                TypingState = TypingText.None;
                break;
            case TypingText.TimeOut:
                StopAllCoroutines();
                Destroy(arrow);
                Destroy(obj);
                SetCurrentWord();
                TypingState = TypingText.None;
                break;
            case TypingText.Idle: break;
        }
    }

    private void InitData()
    {
        TimeTotal = 0;
        indexQuestion = 0;
        string playerName;
        try
        {
            playerName = Singleton<Config>.Instance.UserData.data.userName;
        }
        catch
        {
            playerName = "Testing";
        }

        NamePlayer.text = playerName;
        configsLevel = ReadDataFormJson.Instance.GetConfigLevel();
        // The level table uses 0-based keys, so levelGame must be between 1 and the number of
        // levels here.
        currentWord = GameController.dictionaryWord[GameController.levelGame - 1];
        LevelText.text = $"Level: {GameController.levelGame}";
        wordInput.onEndEdit.AddListener((string arg0) =>
        {
            if (!string.IsNullOrEmpty(ime)) wordInput.text = ime;
            ime = "";
        });
        // Questions are copied so that drawing them with RemoveAt empties this round's pool
        // without touching the shared level table.
        tempWord = new List<Questions>();
        timerIsRunning = true;
        GameController.Score = 0;
        NumberOfWord = ReadDataFormJson.numberQuestion;

        foreach (var item in currentWord)
        {
            tempWord.Add(item);
        }

        TypingState = TypingText.None;


        SetTextUI();

        // Removing before adding keeps a single TypingCorrect handler when OnReplayGame runs
        // InitData again.
        buttonConfirm.onClick.RemoveListener(TypingCorrect);
        buttonConfirm.onClick.AddListener(TypingCorrect);
        SetCurrentWord();
    }

    public void OnReplayGame()
    {
        var Ballons = GameObject.FindGameObjectsWithTag("Ballon");
        foreach (var ballon in Ballons)
        {
            Destroy(ballon);
        }

        InitData();
    }

    void TypingCorrect()
    {
        // The comparison is exact and case-sensitive; ManagerTypingState acts on the result on a
        // later Update.
        if (!wordInput.text.Equals(currentAnswear))
        {
            TypingState = TypingText.Incorrect;
            return;
        }

        TypingState = TypingText.Correct;
        arrow.GetComponent<Arrow>().arrowSuccess();
        obj.GetComponent<Balloon>().destroyBalloon();
        arrow.GetComponent<Arrow>().destroyArrow();
    }

    private void SetCurrentWord()
    {
        if (obj != null)
        {
            StopAllCoroutines();
            Destroy(obj);
        }

        // The increment sits inside print, so this line also counts the questions shown; removing
        // it would stop the round from ending by count.
        print(indexQuestion++);
        Debug.Log($"Score:{GameController.Score}/{NumberOfWord}");
        SetTextUI();
        Debug.Log("time plus" + TimeTotal);
        // The round ends when every question has been answered or once NumberOfWord questions have
        // been shown: with NumberOfWord 10, the eleventh call raises indexQuestion to 11, and 10
        // == 11 - 1 ends the round.
        if (GameController.Score == NumberOfWord)
        {
            buttonConfirm.interactable = false;
            StartCoroutine(WaitToGameOver());
        }
        else if (NumberOfWord == indexQuestion - 1)
        {
            buttonConfirm.interactable = false;
            StartCoroutine(WaitToGameOver());
        }
        else
        {
            // Unity's integer Random.Range excludes the upper bound, so rand is a valid index
            // while tempWord is non-empty; the level needs at least NumberOfWord questions for
            // every draw to find one.
            var rand = UnityEngine.Random.Range(0, tempWord.Count);
            print(rand);
            SetRemainingWord(tempWord[rand]);
            tempWord.RemoveAt(rand);

            // input Typing
            wordInput.text = string.Empty;
            wordInput.Select();
        }
    }

    private IEnumerator WaitToGameOver()
    {
        yield return new WaitForSeconds(1.5f);
        GameUIController.Instance.ClearUIGame();
        GameController.SetGameState(GameState.Over);
    }

    public void SetRemainingWord(Questions questions)
    {
        StartCoroutine(SetInteracableButton());

        remainingWord = questions.Question;

        // Balloon
        obj = Instantiate(balloonPrefab);
        obj.GetComponent<Balloon>().setUp(questions.Question);
        obj.transform.parent = transform;

        // currentAnswear is what TypingCorrect compares against; remainingWord is used only by the
        // letter-by-letter check.
        currentAnswear = questions.Answear;
        StartCoroutine(CountDownTimer((float) questions.Time));

        arrow = Instantiate(arrowPrefab);
        arrow.transform.parent = arrowPut.transform;
    }

    private IEnumerator WaitToDestroyBallon()
    {
        yield return new WaitForSeconds(1f);
        SetCurrentWord();
    }

    private IEnumerator SetInteracableButton()
    {
        buttonConfirm.interactable = false;
        yield return new WaitForSeconds(2f);
        buttonConfirm.interactable = true;
    }

    private void CheckInput()
    {
        // Only single-character input in a frame counts; when the last letter is matched, the next
        // question is drawn.
        if (!Input.anyKeyDown) return;

        var typedLetter = Input.inputString;

        if (typedLetter.Length != 1) return;

        EnterLetter(typedLetter);

        if (IsWordComplete()) SetCurrentWord();
    }

    private void EnterLetter(string typedLetter)
    {
        if (IsCorrectLetter(typedLetter))
            RemoveLetter();
    }

    private bool IsCorrectLetter(string letter)
    {
        // IndexOf returning 0 means the letter matches the start of what is left: with
        // remainingWord "cat", typing "c" leaves "at", while "a" changes nothing.
        return remainingWord.IndexOf(letter) == 0;
    }

    private void RemoveLetter()
    {
        remainingWord = remainingWord.Remove(0, 1);
    }

    private bool IsWordComplete()
    {
        return remainingWord.Length == 0;
    }

    private void CheckEqualWord()
    {
        print(checkWordInput);
        checkWordInput = wordInput.text.Equals(remainingWord);
    }

    private void SetTextUI()
    {
        ScoreText.text = $"Số từ đúng:{GameController.Score}/{NumberOfWord}";
    }
}
