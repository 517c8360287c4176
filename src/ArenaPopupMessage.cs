/*
 * Popup whose SetUpPopupMessageContext activates it, fills the title and message, and sets a fixed
 * label on the back button.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class ArenaPopupMessage : MonoBehaviour
{
    public static ArenaPopupMessage Instance;

    [SerializeField] private TMP_Text textTitle;

    [SerializeField] private TMP_Text messageTitle;
    [SerializeField] private TMP_Text buttonBack;
    private void Awake()
    {
        // Whichever instance runs Awake last is the one held in Instance.
        Instance = this;
    }

    public void SetUpPopupMessageContext(string _textTitle, string _messageTitle)
    {
        this.gameObject.SetActive(true);
        textTitle.text = _textTitle;
        messageTitle.text = _messageTitle;
        buttonBack.text = "Sân chơi";
    }
}
