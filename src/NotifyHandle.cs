/*
 * Notification popup that displays a text message and closes with its button or the Return key. It
 * is reachable through a static Instance.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NotifyHandle : MonoBehaviour
{
    public static NotifyHandle Instance;

    [SerializeField]
    private Button cancelBtn;
    [SerializeField]
    private TMP_Text Notify;

    private void Awake()
    {
        // Instance points at whichever NotifyHandle woke most recently.
        Instance = this;
    }

    void Start()
    {
        cancelBtn?.onClick.AddListener(Cancel);

    }

    void OnEnable()
    {
        cancelBtn?.Select();
    }
    void Cancel()
    {

        gameObject.SetActive(false);
    }

    public void SetContent(string text)
    {
        Notify.text = text;
    }

    void Update()
    {
        // Return fires the cancel button's onClick, so the keyboard closes the popup the same way
        // a click does.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            cancelBtn?.onClick.Invoke();
        }
    }
}
