/*
 * Polls Constants.CONNECTION_CHECK_URL with a coroutine that reschedules itself. Success clears
 * both failure counters and queues the next check 3 seconds later through a DOTween delayed call
 * held in _tween; failure retries at once until _timeReconnect passes 3. ProcessInternetError
 * escalates by _count: the first call shows a retry/exit notice, calls are ignored while _count is
 * 1, and a failure after Retry stops checking and shows an error popup. ResetParams re-enables
 * checking.
 */
using System.Collections;
using DG.Tweening;
using DraneTia;
using UnityEngine;
using UnityEngine.Networking;

public class ConnectionChecker : Singleton<ConnectionChecker>
{
   private float _timeReconnect = 0f;
   private int _count = 0;
   private CursorLockMode _lastCursorLockMode;
   /// <summary>
   /// Pending delayed re-check; it is killed before stopping or returning to login so it cannot
   /// restart the coroutine.
   /// </summary>
   private Tween _tween;
   private bool _isStopChecking = false;
   
   public IEnumerator CheckInternetConnection()
   {
      if (_isStopChecking) yield break;
      
      var request = new UnityWebRequest(Constants.CONNECTION_CHECK_URL);
      {
         request.timeout = 1;
         
         // When the device reports no reachability, the error path runs, but the request is still
         // sent.
         if (Application.internetReachability == NetworkReachability.NotReachable)
            ProcessInternetError();
      
         yield return request.SendWebRequest();
      
         if (request.error != null)
         {
            // Adds one frame's Time.deltaTime per failed attempt, not the request's duration: at a
            // steady 0.02 s frame, more than 150 failures in a row are needed to pass 3.
            _timeReconnect += Time.deltaTime;
            if (_timeReconnect > 3)
            {
               ProcessInternetError();
               yield break;
            }
            StartCoroutine(CheckInternetConnection());
         }
         else
         {
            _timeReconnect = 0f;
            _count = 0;
            _tween = DOVirtual.DelayedCall(3, () =>
            {
               StartCoroutine(CheckInternetConnection());
            });
         }
      }
   }

   private void ProcessInternetError()
   {
      if (_count == 1) return;
      if (_count == 2)
      {
         if (_tween != null)
         {
            _tween.Kill();
            _tween = null;
         }
         
         _isStopChecking = true;
         UnityMainThread.Instance.ShowErrorPopup("Kết nối mạng bị mất, vui lòng thử lại!");
         return;
      }
      _count++;
      
      Notice.Instance.Show("Thông báo","Kết nối mạng không ổn định", "Thử lại", "Thoát", delegate
      {
         _timeReconnect = 0f;
         _count++;
         StartCoroutine(CheckInternetConnection());
      }, delegate
      {
         if (_tween != null)
         {
            _tween.Kill();
            _tween = null;
         }
         
         UnityMainThread.Instance.ReturnToLogin();
      });
   }

   public void ResetParams()
   {
      _count = 0;
      _timeReconnect = 0;
      _isStopChecking = false;
   }
}
