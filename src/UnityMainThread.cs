/*
 * Lets socket and background threads hand work to the Unity main thread through four locked queues
 * that Update drains each frame. Callers enqueue with the Start*Action methods. Update runs sync
 * actions first, then received messages, then popups, each with a per-frame cap, then at most one
 * exception action. The same object handles session loss: ShowErrorPopup pauses the game and leads
 * to ReturnToLogin, which closes the sockets and loads the Login scene once.
 */
using Chat;
using DraneTia;
using Brirovel.ClientSocket;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

internal class UnityMainThread : MonoBehaviour
{
    internal static UnityMainThread Instance;
    private Queue<Action> popupQueue = new Queue<Action>();
    private Queue<Action> exceptionQueue = new Queue<Action>();
    private Queue<Action> syncQueue = new Queue<Action>();
    private Queue<Action> receiveSyncQueue = new Queue<Action>();
    private string tempScene = " ";
    private Coroutine automaticLogoutCoroutine;
    private string nameCurrentScene;
    public string NameCurrentScene
    {
        get { return nameCurrentScene; }
    }
    /// <summary>
    /// Keeps the first instance across scene loads and destroys any later copy, so Instance always
    /// points at the object that drains the queues.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
    private void Update()
    {

        // tempScene starts as a space, so the first frame always records the active scene name.
        if (tempScene != SceneManager.GetActiveScene().name)
        {
            nameCurrentScene = SceneManager.GetActiveScene().name;
            tempScene = nameCurrentScene;
        }
        // Actions run while the lock is held. Other threads that enqueue wait until the batch
        // ends, and an action on the main thread can still enqueue here because C# locks are
        // reentrant.
        lock (syncQueue)
        {
            for (int i = 0; i < DraneTia.Constants.NUMBER_OF_SOCKET_MSG && syncQueue.Count > 0; i++)
            {
                syncQueue.Dequeue()();
            }
        }
        lock (receiveSyncQueue)
        {
            for (int i = 0; i < DraneTia.Constants.NUMBER_OF_PROCESS_MSG_PER_FRAME && receiveSyncQueue.Count > 0; i++)
            {
                receiveSyncQueue.Dequeue()();
            }
        }
        lock (popupQueue)
        {
            for (int i = 0; i < DraneTia.Constants.NUMBER_OF_PROCESS_MSG_PER_FRAME && popupQueue.Count > 0; i++)
            {
                popupQueue.Dequeue()();
            }
        }

        lock (exceptionQueue)
        {
            // Runs only one exception action per frame, so a burst of errors is spread over
            // several frames.
            if (exceptionQueue.Count > 0)
            {
                exceptionQueue.Dequeue()();
            }
        }
    }

    internal void StartAnAction(Action newPopup)
    {
        lock (popupQueue)
        {
            popupQueue.Enqueue(newPopup);
        }
    }

    internal void StartSyncAction(Action sync)
    {
        lock (syncQueue)
        {
            syncQueue.Enqueue(sync);
        }
    }

    internal void StartReceiveSyncAction(Action received)
    {
        lock (receiveSyncQueue)
        {
            receiveSyncQueue.Enqueue(received);
        }
    }

    internal void StartExceptionAction(Action exception)
    {
        lock (exceptionQueue)
        {
            exceptionQueue.Enqueue(exception);
        }
    }

    public void DropActionQueue()
    {
        lock (popupQueue)
        {
            popupQueue.Clear();
        }
    }
    public void DropExceptionQueue()
    {
        lock (exceptionQueue)
        {
            exceptionQueue.Clear();
        }
    }
    public void DropReceiveSyncQueue ()
    {
        lock (receiveSyncQueue)
        {
            receiveSyncQueue.Clear();
        }
    }
    public void ShowErrorPopup(string content = "Tài khoản bị đăng nhập từ một nơi khác.")
    {
        Debug.LogError("EDG ShowErrorPopup Stacktrace: "+ Environment.StackTrace);
        
        Notice.Instance.Show("Error", content, "", "Đóng", null, () =>
        {
            ReturnToLogin();
        }, true);
        // Pauses the game, so the coroutine below waits in real time; a scaled wait would never
        // finish at timeScale 0.
        Time.timeScale = 0;
        PingChecker.Instance.StopPing();
        if (Login.Instance)
        {
            Login.Instance.ReceiveKeyCode(false);
        }
        
        // Logs out after five seconds even if the popup is not closed. Any earlier call of
        // ReturnToLogin cancels this timer.
        if (automaticLogoutCoroutine != null)
        {
            StopCoroutine(automaticLogoutCoroutine);
        }
        automaticLogoutCoroutine = StartCoroutine(AutomaticLogout());
    }

    private IEnumerator AutomaticLogout()
    {
        yield return new WaitForSecondsRealtime(5f);
        automaticLogoutCoroutine = null;
        ReturnToLogin();
    }

    public void ReturnToLogin()
    {
        if (automaticLogoutCoroutine != null)
        {
            StopCoroutine(automaticLogoutCoroutine);
            automaticLogoutCoroutine = null;
        }
        Debug.LogError("EDG ReturnToMainMenu Stacktrace: " + Environment.StackTrace);
        API.LogKibana("ReturnToMainMenu", Environment.StackTrace);
        UserSocketClient.SendLeaveMainScreen();
        Config.Instance.ResetDataLogout();
        Config.Instance.SaveAvatarLogout();
        PingChecker.Instance.StopPing();
        CloseAllSockets();
        // Loads Login only when that scene is neither loading nor open, so repeated calls only
        // repeat the cleanup.
        if (Config.Instance.SceneStatus != SceneStatus.IS_LOADING_LOGIN_SCENE && Config.Instance.SceneStatus != SceneStatus.IN_LOGIN_SCENE)
        {
            Config.Instance.SceneStatus = SceneStatus.IS_LOADING_LOGIN_SCENE;
            SceneBase.Instance.LoadScene("Login", LoadSceneMode.Single, true);
        }
        if (ChatHandle.Instance)
        {
            ChatHandle.Instance.ResetGlobalChat();
        }
        // Undoes the pause set by ShowErrorPopup.
        Time.timeScale = 1f;
    }

    public static void CloseAllSockets()
    {
        MathBattleSocketClient.CloseSocket();
        SailingSocketClient.CloseSocket();
        UserSocketClient.CloseSocket();
        SyncSocket.CloseSocket();
    }

    private void OnApplicationQuit()
    {
        // Sends the quit notice before the sockets close.
        UserSocketClient.SendApplicationQuit();
        Config.Instance.SaveAvatarLogout();
        CloseAllSockets();
    }
}
