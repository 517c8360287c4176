/*
 * Singleton cooldown for global chat. TimeCountDown starts a coroutine that counts remainingTime
 * down from 30, one step per second, and then sets sendPermission to true. The constructor starts
 * with no time left and permission granted. Only the public setter can set sendPermission to
 * false.
 */
using System.Collections;
using UnityEngine;
using DraneTia;

namespace Chat
{
    public class GlobalChatCountDown : Singleton<GlobalChatCountDown>
    {
        private Coroutine _countDownCoroutine;
        private int _remainingTime;
        private bool _sendPermission;

        public int remainingTime
        {
            get => _remainingTime;
            set => _remainingTime = value;
        }

        public bool sendPermission
        {
            get => _sendPermission;
            set => _sendPermission = value;
        }

        public void TimeCountDown()
        {
            // Each call starts a new coroutine and overwrites the stored handle. A second call
            // while one is running leaves the first running, and StopTimeCountDown then stops only
            // the latest.
            _countDownCoroutine = StartCoroutine(WaitForNextSend());
        }

        public void StopTimeCountDown()
        {
            if (_countDownCoroutine != null)
            {
                // Stopping leaves remainingTime at whatever value it had reached and does not
                // restore sendPermission.
                StopCoroutine(_countDownCoroutine);
            }
        }

        const int TIME_FOR_NEXT_SEND_GLOBAL_CHAT = 30;
        IEnumerator WaitForNextSend()
        {
            _remainingTime = TIME_FOR_NEXT_SEND_GLOBAL_CHAT;
            // Trace: the value is logged as 30, then after one second it becomes 29, and so on.
            // After the thirtieth wait it reaches 0 and permission is granted.
            for (int i = 0; i < TIME_FOR_NEXT_SEND_GLOBAL_CHAT; i++)
            {
                Debug.Log("WaitForNextSend " + _remainingTime);
                yield return new WaitForSeconds(1);
                _remainingTime--;
            }

            _sendPermission = true;
        }
        

        private GlobalChatCountDown()
        {
            _remainingTime = 0;
            _sendPermission = true;
        }
    }
}
