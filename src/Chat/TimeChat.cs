/*
 * Shows a time string supplied by the caller, unchanged, in its text field.
 */
using UnityEngine;
using DraneTia;

namespace Chat
{
    public class TimeChat : MonoBehaviour
    {
        [SerializeField] private TMPro.TMP_Text showTime;

        public void SetTime(string time)
        {
            showTime.text = time;
        }
    }
}
