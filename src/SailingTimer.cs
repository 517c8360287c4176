/*
 * Countdown shown in whole seconds. StartCount begins it, and Update subtracts frame time; on
 * reaching zero it calls OnTimeOver once and stops.
 */
using TMPro;
using UnityEngine;

public class SailingTimer : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI timeText;
    public System.Action OnTimeOver { get; set; }
    
    private bool _isCounting = false;
    private float _timeCount;
    private void Update()
    {
        if (_isCounting)
        {
            if (_timeCount > 0)
            {
                _timeCount -= Time.deltaTime;
            }
            else
            {
                OnTimeOver?.Invoke();
                _isCounting = false;
                _timeCount = 0;
            }
        }
        // Runs every frame, even when stopped, so FinishCount freezes the remaining time on
        // screen; 10.4 seconds shows as 10.
        timeText.text = string.Format("{0}<color=white><size=18> giây</size></color>", Mathf.Round(_timeCount));
    }

    public void StartCount(float timeCount)
    {
        if(_isCounting)return;
        _isCounting = true;
        _timeCount = timeCount;
    }

    public void FinishCount()
    {
        _isCounting = false;
    }
}
