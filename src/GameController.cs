/*
 * Scene-level controller that loads the level table at start, keeps the current level and score in
 * static fields, and runs a small state machine each frame. Other scripts change state through the
 * static SetGameState. The Over state opens the result panel and falls straight back to Init,
 * while Revive and Replay rebuild the typing UI from a prefab. The current level is saved in
 * PlayerPrefs under ConstTyping.KeyPref.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController Instance;
    /// <summary>
    /// Keys are 0-based level indexes built by ReadDataFormJson, so level n's questions live under
    /// key n - 1.
    /// </summary>
    public static Dictionary<int, List<Questions>> dictionaryWord;
    public static int Score = 0;
    public static int levelGame = 1;
    [SerializeField] private GameObject gametyping;

    private static GameState MyState = GameState.None;

    private void Awake()
    {
        dictionaryWord = new Dictionary<int, List<Questions>>();
        Instance = this;
        SetGameState(GameState.None);
    }

    private void Start()
    {
        InitGame();
    }

    // Update is called once per frame
    private void Update()
    {
        ManagerState();
    }

    private void InitGame()
    {
        levelGame = GetLevelGame();
        InitData();
        SetGameState(GameState.Init);
        GameUIController.Instance.ClearUIGame();
        Score = 0;
    }

    public static void SetGameState(GameState inputState)
    {
        // Setting the current state again does nothing, which also keeps the recursive call below
        // from looping: Over always ends as Init after showing the result panel.
        if (MyState == inputState) return;
        MyState = inputState;
        if (MyState == GameState.Over)
        {
            GameUIController.Instance.ResultLevelPanel.SetActive(true);
            SetGameState(GameState.Init);
        }
    }

    private void InitData()
    {
        dictionaryWord = ReadDataFormJson.Instance.GetDicQuestions();
    }

    private void ManagerState()
    {
        // Revive and Replay end by setting Init so their rebuild runs on one frame only; Menu
        // likewise moves straight to Init.
        switch (MyState)
        {
            case GameState.Menu:
                SetGameState(GameState.Init);
                break;
            case GameState.Play:
                GenerateGame();
                break;
            case GameState.Revive:
                Debug.Log(" GameState.Revive ");
                GameObject PrefabGame = FindObjectOfType<GameUIController>().gameObject;
                Destroy(PrefabGame);
                Instantiate(gametyping);
                GenerateGame();
                SetGameState(GameState.Init);
                break;
            case GameState.Replay:
                PrefabGame = FindObjectOfType<GameUIController>().gameObject;
                Destroy(PrefabGame);
                Instantiate(gametyping);
                GenerateGame();
                StartCoroutine(WaitToChooseLevel());
                SetGameState(GameState.Init);
                break;
        }
    }

    private IEnumerator WaitToChooseLevel()
    {
        yield return new WaitForSeconds(1);
        GameUIController.Instance.ReadyToChooseLevel();
    }

    private void GenerateGame()
    {
        GameUIController.Instance.ClearUIGame();
        GameUIController.Instance.GamePanel.SetActive(true);
    }

    public void ResetGame()
    {
        levelGame = GetLevelGame();
        InitData();
        SetGameState(GameState.Init);
        GameUIController.Instance.ClearUIGame();
        Score = 0;
    }

    public static int GetLevelGame()
    {
        Debug.Log(String.Format("Level Game: {0}", levelGame));
        // Besides returning the stored level, this also writes it into levelGame; with no saved
        // key it returns 0 and leaves levelGame unchanged.
        if (PlayerPrefs.HasKey(ConstTyping.KeyPref))
        {
            levelGame = PlayerPrefs.GetInt(ConstTyping.KeyPref);
            return PlayerPrefs.GetInt(ConstTyping.KeyPref);
        }
        else
        {
            return 0;
        }
    }

    public static void SetLevelGame(int _val)
    {
        Debug.Log(String.Format("Set Level Game: {0}", _val));
        levelGame = _val;
        // levelGame changes on every call, but only values below the level count are saved; with 5
        // levels, SetLevelGame(5) keeps the previously saved value.
        if (_val < GetTotalLevel())
        {

            PlayerPrefs.SetInt(ConstTyping.KeyPref, _val);
        }
    }

    public static int GetTotalLevel()
    {
        Debug.Log(String.Format("GetTotalLevel: {0}", dictionaryWord.Count));
        return dictionaryWord.Count;
    }
}
