/*
 * Runs a test panel. Awake wires the four buttons; the menu and close buttons show and hide
 * menuPanel, and the stop button disconnects every tracked player, aborts its two threads and
 * removes it from the lobby. The three static dictionaries share one key per player and outlive
 * any single instance.
 */
using DG.Tweening;
using DraneTia;
using BellaDex;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TestCCU : MonoBehaviour
{
    [SerializeField]
    private GameObject openMenu;

    [SerializeField]
    private GameObject stopMenu;

    [SerializeField]
    private Button menuBtn;

    [SerializeField]
    private Button closeBtn;

    [SerializeField]
    private Button stopBtn;

    [SerializeField]
    private GameObject menuPanel;

    [SerializeField]
    private TMP_InputField ipfBotName;

    [SerializeField]
    private TMP_InputField ipfBots;

    [SerializeField]
    private Button generateBtn;

    /// <summary>
    /// Each key here must also exist in _runs and _pings, because the stop handler indexes both
    /// directly and throws on a missing key.
    /// </summary>
    private static Dictionary<string, Player> _players = new Dictionary<string, Player>();
    private static Dictionary<string, Thread> _pings = new Dictionary<string, Thread>();
    private static Dictionary<string, Thread> _runs = new Dictionary<string, Thread>();

    private void Awake()
    {
        menuBtn.onClick.AddListener(OnMenuBtnClick);
        closeBtn.onClick.AddListener(OnCloseBtnClick);
        stopBtn.onClick.AddListener(OnStopBtnClick);
        generateBtn.onClick.AddListener(OnGenerateBtnClick);
    }

    private void OnDestroy()
    {
        // Calls the stop handler through the listener added in Awake, so players are stopped when
        // this object is destroyed.
        stopBtn.onClick.Invoke();
    }

    private void OnMenuBtnClick()
    {
        menuPanel.SetActive(true);
    }

    private void OnCloseBtnClick()
    {
        menuPanel.SetActive(false);
    }

    private void OnStopBtnClick()
    {
        foreach (var player in _players)
        {
            player.Value.Disconnect();
            _runs[player.Key].Abort();
            _pings[player.Key].Abort();

            LobbyRoomManager.Instance.DeletePlayer(player.Key);
            // Blocks the calling thread for 10 ms per player, so stopping 50 players takes at
            // least half a second.
            Thread.Sleep(10);
        }
    }

    private void OnGenerateBtnClick()
    {
    }
}
