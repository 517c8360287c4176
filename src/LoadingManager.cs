/*
 * Shows a shared loading overlay, created from the Loading resource under this singleton on first
 * use, in two modes. Show makes it visible and can start a real-time timeout. Hide and the timeout
 * coroutine race through the _isNotTimeout flag, so only one of onHide or onTimeOut runs for each
 * Show. ShowTransparent and HideTransparent reuse the same object but set its CanvasGroup alpha,
 * which leaves it active but invisible.
 */
using System;
using System.Collections;
using UnityEngine;
public class LoadingManager : Singleton<LoadingManager>
{
    /// <summary>
    /// Builds the overlay on first access and caches it with its CanvasGroup, so every later call
    /// reuses one instance.
    /// </summary>
    private GameObject _loading
    {
        get
        {
            if (_tmp == null)
            {
                _tmp = Instantiate(Resources.Load<GameObject>("Loading"), transform);
                _canvasGroup = _tmp.GetComponent<CanvasGroup>();
            }
            return _tmp;
        }
    }
    private CanvasGroup _canvasGroup;
    private GameObject _tmp;
    private Action _onHide;
    private Action _onTimeOut;
    private Coroutine _coroutine;
    private bool _isNotTimeout = true;
    public bool IsNotTimeout
    {
        get => _isNotTimeout;
        set
        {
            _isNotTimeout = value;
        }
    }
    public void Show(bool checkTimeout = false, Action onTimeOut = null, Action onHide = null, float timeOut = 5f)
    {
        _onHide = onHide;
        _onTimeOut = onTimeOut;
        _loading.SetActive(true);
        // False marks a request in flight; Hide sets it back to true, which tells a pending
        // timeout to do nothing but hide.
        _isNotTimeout = false;
        if (checkTimeout)
        {
            if (_coroutine != null)
                StopCoroutine(_coroutine);
            _coroutine = StartCoroutine(RequestTimeout(onTimeOut, timeOut));
        }
    }

    private IEnumerator RequestTimeout(Action onTimeOut, float timeOut)
    {
        // Waits in real time, so the timeout still fires while Time.timeScale is 0. Example:
        // Show(true, t, h, 5f) with no Hide runs t after five seconds and drops h.
        yield return new WaitForSecondsRealtime(timeOut);
        if (!_isNotTimeout)
        {
            _isNotTimeout = true;
            _onTimeOut?.Invoke();
            _onTimeOut = null;
            _onHide = null;
        }
        _loading.SetActive(false);
    }

    public void Hide()
    {
        _isNotTimeout = true;
        _loading.SetActive(false);
        _onHide?.Invoke();
        _onHide = null;
        _onTimeOut = null;
        if (_coroutine != null)
            StopCoroutine(_coroutine);
    }

    public void ShowTransparent(float timeout = 1f)
    {
        _loading.SetActive(true);
        if (_canvasGroup != null)
        {
            _canvasGroup.alpha = 0;
        }
        StartCoroutine(IEWaitToHide(timeout));
    }

    private IEnumerator IEWaitToHide(float timeout)
    {
        yield return new WaitForSeconds(timeout);
        if (_canvasGroup.alpha == 0)
        {
            HideTransparent();
        }
    }

    public void HideTransparent()
    {
        _loading.SetActive(false);
        if (_canvasGroup != null)
        {
            _canvasGroup.alpha = 1;
        }
    }
    private void SetErrorPopup(string message = "Quá thời gian phản hồi từ máy chủ")
    {
        Notice.Instance.Show("Thông báo", message, "", "Đóng", null, null, true);
    }
}
