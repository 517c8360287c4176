/*
 * Counts down from 60 seconds once StartCountDown is called, showing whole seconds padded to two
 * digits. It calls OnTimeOver when the count reaches zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TypingResultTimer : MonoBehaviour
{
    [SerializeField] Text txtTime;

    public Action OnTimeOver { get; set; }

    private bool _isStartCountDown;
    private float _time;

    private void Start()
    {
        // The label shows the full 60 seconds before the countdown is started.
        _time = 60;
        UpdateTimeText();
    }

    public void StartCountDown()
    {
        _time = 60;
        _isStartCountDown = true;
    }

    private void Update()
    {
        if (!_isStartCountDown)
        {
            return;
        }
        _time -= Time.deltaTime;

        if (_time <= 0)
        {
            _time = 0;
            _isStartCountDown = false;
            OnTimeOver?.Invoke();
        }

        UpdateTimeText();
    }

    private void UpdateTimeText()
    {
        // The cast truncates, so 9.7 seconds shows "09 s".
        int time = ((int)_time);
        string text = time < 10 ? "0" + time.ToString() : time.ToString();
        txtTime.text = text + " s";
    }
}
