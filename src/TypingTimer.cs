/*
 * Counts down from the whole seconds given to SetTimer, shown as mm:ss, while IsStartCountDown is
 * true. On reaching zero it stops itself and calls OnTimeOver once per run.
 */
using System;
using TMPro;
using UnityEngine;

public class TypingTimer : MonoBehaviour
{
    [SerializeField] private TMP_Text txtTime;

    private float _time;
    private float _totalTime;

    public bool IsStartCountDown { get; set; }

    public Action OnTimeOver { get; set; }

    /// <summary>
    /// Seconds elapsed since SetTimer, capped at the total because the remaining time never goes
    /// below zero.
    /// </summary>
    public float DeltaTime => _totalTime - _time;

    private void Update()
    {
        if (!IsStartCountDown)
        {
            return;
        }
        _time = Math.Max(0f, _time - Time.deltaTime);
        UpdateTimeText();
        if (_time <= 0f)
        {
            IsStartCountDown = false;
            OnTimeOver?.Invoke();
        }
    }

    public void SetTimer(int totalTime)
    {
        _totalTime = totalTime;
        _time = totalTime;
        UpdateTimeText();
    }

    private void UpdateTimeText()
    {
        // Rounds up, so 59.2 seconds left shows 01:00 and 00:00 appears only at zero.
        int seconds = (int)Math.Ceiling(_time);
        txtTime.text = $"{seconds / 60:00}:{seconds % 60:00}";
    }
}
