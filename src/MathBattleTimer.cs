/*
 * Countdown displayed as mm:ss. SetTimer loads a duration. While IsStartCountDown is true, Update
 * subtracts frame time, clamps at zero and calls OnTimeOver. In offline mode the clock visuals are
 * hidden, but the countdown still runs.
 */
using Brirovel.Common.Enum;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MathBattleTimer : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI txtTime;


    [SerializeField]
    GameObject objTimer;

    [SerializeField]
    GameObject imgClock;


    float _time;
    float _totalTime;
    public bool IsStartCountDown { get; set; }

    public Action OnTimeOver { get; set; }

    /// <summary>
    /// Elapsed time in milliseconds. For example, total 60 with 45.5 s left gives 14500.
    /// </summary>
    public int DeltaTime => (int)TimeSpan.FromSeconds(_totalTime - _time).TotalMilliseconds;

    void Start()
    {
        if (MathBattleGameCollectData.Instance.MathBattleGameType == MathBattleGameType.OFFLINE)
        {
            objTimer.GetComponent<Image>().enabled = false;
            imgClock.SetActive(false);
            txtTime.gameObject.SetActive(false);
        }
        else
        {
            objTimer.GetComponent<Image>().enabled = true;
            imgClock.SetActive(true);
            txtTime.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!IsStartCountDown)
            return;
        _time -= Time.deltaTime;
        // Once the time reaches zero, OnTimeOver is invoked on every frame until IsStartCountDown
        // is cleared.
        if (_time <= 0)
        {
            _time = 0;
            OnTimeOver?.Invoke();
        }
        UpdateTimeText();
    }

    public void SetTimer(float totalTime)
    {
        _totalTime = totalTime;
        _time = totalTime;
        UpdateTimeText();
    }

    private void UpdateTimeText()
    {
        // For example, 125.7 s becomes 2 minutes and 5 seconds, shown as "02:05". Past 99 minutes
        // the minute part has three digits.
        int minute = (int)_time / 60;
        int second = (int)_time % 60;
        string minText = minute < 10 ? "0" + minute : minute.ToString();
        string secText = second < 10 ? "0" + second : second.ToString();
        txtTime.text = minText + ":" + secText;
    }
}
