/*
 * Counts the time since the last connection confirmation and, for every 10 seconds without one,
 * marks the socket status as disconnected and sends a ping. On the third missed interval it shows
 * an error popup instead. NotifyConnected resets the counters and sets the status to connected,
 * while StopPing halts the checks until IsStopPing is set to false.
 */
using Brirovel.ClientSocket;
using UnityEngine;

public class PingChecker : Singleton<PingChecker>
{
    private float _timeMark = 10f;

    public float TimeRest { get; set; }
    public int CountSend { get; set; }
    public bool IsStopPing { get; set; } = true;

    // Update is called once per frame
    void Update()
    {
        if (IsStopPing) return;
        TimeRest += Time.deltaTime;
        if (TimeRest >= _timeMark)
        {
            CountSend++;
            // Moves the threshold forward rather than resetting TimeRest, so TimeRest keeps
            // counting the total time since the last reset.
            _timeMark += 10f;
            // Example with no reply: pings go out at 10 s and 20 s, and at 30 s CountSend reaches
            // 3 and the popup is shown instead of a ping.
            if (CountSend == 3)
            {
                UnityMainThread.Instance.ShowErrorPopup("Gặp lỗi kết nối PING , vui lòng thử lại!");
                return;
            }
            SocketConnectManager.Instance.SetStatus("Disconnected");
            UserSocketClient.SendPing();
        }
    }
    public void StopPing()
    {
        IsStopPing = true;
        _timeMark = 10f;
        CountSend = 0;
        TimeRest = 0f;
    }
    public void NotifyConnected()
    {
        TimeRest = 0f;
        CountSend = 0;
        _timeMark = 10f;
        UnityMainThread.Instance.StartExceptionAction(() =>
        {
            SocketConnectManager.Instance.SetStatus("Connected");
        });
    }
}
