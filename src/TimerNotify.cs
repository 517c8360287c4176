/*
 * Shows a chat cooldown popup, created lazily as a singleton from a Resources prefab. SetData
 * reparents it under the chat notify anchor, writes the wait message and starts a countdown
 * coroutine that ticks once per second. The countdown ends by pressing the close button itself, so
 * the button, the Enter key and the countdown's end all close the popup the same way.
 */
using System.Collections;
using Chat;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Class hiển thị lên Timer cho người chơi khi gửi chat.
public class TimerNotify : MonoBehaviour
{
    [SerializeField] private Button closelBtn;
    [SerializeField] TMP_Text Notify;
    [SerializeField] private TMP_Text buttonText;

    private const int TIME_TO_SKIP = 10;

    private static TimerNotify _instance;

    public static TimerNotify Instance
    {
        get
        {
            if (_instance == null)
            {
                // The prefab is loaded by the resource name "TimerNotify" only on first access, or
                // again after the instance has been destroyed.
                _instance = Instantiate(Resources.Load<TimerNotify>("TimerNotify"));
            }

            return _instance;
        }
    }

    private void Start()
    {
        closelBtn?.onClick.AddListener(Close);
    }

    private void OnEnable()
    {
        closelBtn?.Select();
    }

    private void Close()
    {
        // Deactivating the GameObject also stops coroutines running on this component, which ends
        // the countdown.
        gameObject.SetActive(false);
        StopCoroutine("CountDown");
    }

    public void SetData(int time)
    {
        if (ChatHandle.Instance) {
            transform.SetParent(ChatHandle.Instance.NotifyParent);
            transform.localPosition = Vector3.zero; 
        }

        SetContent("Bạn cần chờ <color=orange>" + time + "s </color> nữa để gửi tin nhắn tiếp theo lên kênh thế giới");

        // The close label counts at most TIME_TO_SKIP seconds, even when the wait is longer.
        buttonText.text = "Đóng (" + Mathf.Min(TIME_TO_SKIP, time) + "s)";

        StartCoroutine(CountDown(time));
    }

    private void SetContent(string text)
    {
        Notify.text = text;
    }

    // Bấm Enter cũng đóng luôn.
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            closelBtn?.onClick.Invoke();
        }
    }

    private IEnumerator CountDown(int time)
    {
        var remainingTime = time;

        // The loop runs min(10, time) times. With time 25 it ticks ten times and closes with the
        // message at 15s and the label at 0s; with time 3 it ticks three times down to 0s.
        for (int i = 1; i < Mathf.Min(TIME_TO_SKIP, time) + 1; i++)
        {
            yield return new WaitForSeconds(1);
            remainingTime -= 1;

            SetContent("Bạn cần chờ <color=orange>" + remainingTime + "s </color> nữa để gửi tin nhắn tiếp theo lên kênh thế giới");
            buttonText.text = "Đóng (" + (Mathf.Min(TIME_TO_SKIP, time) - i) + "s)";
        }

        closelBtn.onClick.Invoke();
    }
}
