/*
 * Runs the race question popup. ShowQuestion fills the title, question and description, decides
 * whether this player may answer, opens the popup and starts the SailingTimer. The answer is sent
 * to SailingGame.Instance when the player presses send. It is also sent automatically if the timer
 * runs out while text is entered. In every case the field is cleared, the popup is closed and the
 * timer is stopped. The show button starts disabled until SetStatusBtnShowQuestion enables it.
 */
using System.Collections;
using Brirovel.Common.DTO;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class SailingQuestion : MonoBehaviour
{
    [SerializeField] private Button btnShowQuestion;
    [SerializeField] private GameObject objQuestion;

    [Header("Popup")]
    [SerializeField] private TextMeshProUGUI txtTitle;
    [SerializeField] private TextMeshProUGUI txtQuestion;
    [SerializeField] private TextMeshProUGUI txtDescription;
    [SerializeField] private TMP_InputField ipfAnswer;    
    [SerializeField] private Button btnSend;
    [SerializeField] private Button btnExit;
    [SerializeField] private SailingTimer timer;

    private SailingGameQuestionResponseDTO _curQuestion;
    void Start()
    {
        btnShowQuestion.onClick.AddListener(OnClickShowQuestion);
        btnSend.onClick.AddListener(OnClickSendAnswer);
        btnExit.onClick.AddListener(OnClickExit);
        timer.OnTimeOver = delegate { QuestionTimeOut(); };
        btnShowQuestion.interactable = false;
    }

    void Update() {
        // This runs every frame, so the send button always follows the trimmed input length and
        // any value set in ShowQuestion lasts only until the next frame. In practice, the input
        // field's interactable flag is what decides whether the player can answer.
        if(btnSend) {
            if(ipfAnswer.text.Trim().Length > 0) {
                btnSend.interactable = true;
            } else {
                btnSend.interactable = false;
            }
        }
    }

    private void OnClickExit()
    {
        objQuestion.SetActive(false);
    }
    private void QuestionTimeOut()
    {
        // The send button is interactable only when the field has text, so a typed answer is
        // submitted through the normal click path when time runs out. Otherwise the popup simply
        // closes.
        if (btnSend.interactable)
        {
            btnSend.onClick.Invoke();
        }
        else
        {
            SetStateAfterSendAnswer();
        }
        
    }

    IEnumerator ChangeSpeedAllBoat()
    {
        yield return new WaitForSeconds(3);
        SailingGame.Instance.ChangeSpeedAllBoat();
    }

    private void OnClickSendAnswer()
    {
        btnSend.interactable = false;
        ipfAnswer.interactable = false;
        // The text is captured here, before SetStateAfterSendAnswer clears the field.
        string answer = ipfAnswer.text;

        SetStateAfterSendAnswer();

        
        SailingGame.Instance.SendAnswerQuestion(_curQuestion, answer);
    }

    private void SetStateAfterSendAnswer()
    {
        ipfAnswer.text = string.Empty;
        objQuestion.SetActive(false);
        EndTimer();
    }

    public void ShowQuestion(SailingGameQuestionResponseDTO question)
    {
        ipfAnswer.text = string.Empty;
        SailingPlayer sailingPlayer = SailingGame.Instance.GetPlayer(Config.Instance.UserInfo.displayName);
        // Players who are not on a boat can only read the question. Personal questions can be
        // answered by anyone on a boat, team questions only by the captain, and any other question
        // type by nobody.
        if (!sailingPlayer.IsOnBoat)
        {
            btnSend.interactable = false;
            ipfAnswer.interactable = false;
        }
        else
        {
            switch (question.QuestionType)
            {
                case QuestionType.PERSONAL_QUESTION:
                    btnSend.interactable = true;
                    ipfAnswer.interactable = true;
                    break;
                case QuestionType.TEAM_QUESTION:
                    if (sailingPlayer.IsCaptain)
                    {
                        btnSend.interactable = true;
                        ipfAnswer.interactable = true;
                    }
                    else
                    {
                        btnSend.interactable = false;
                        ipfAnswer.interactable = false;
                    }
                    break;
                default:
                    btnSend.interactable = false;
                    ipfAnswer.interactable = false;
                    break;
            }
        }

        _curQuestion = question;

        SetQuestion(question.Index, question.TotalQuestionCount, question.Title, question.Description);

        objQuestion.SetActive(true);

        StartTimer(question.Time);
    }
    public void StartTimer(int time)
    {
        // The timer component is enabled before counting starts and disabled after counting
        // finishes, so it is enabled only between StartTimer and EndTimer.
        timer.enabled = true;
        timer.StartCount(time);
    }

    public void EndTimer()
    {
        timer.FinishCount();
        timer.enabled = false;
    }

    public void SetQuestion(int index, int count, string title, string description)
    {
        // Index is zero-based, so index 0 of 5 is shown as 1/5.
        txtTitle.text = $"<color=white>Chặng </color>{index + 1}<color=white>/{count}</color>";
        txtQuestion.text = title;
        txtDescription.text = description;
    }

    public void SetActiveButtonSend(bool isActive = false)
    {
        btnSend.gameObject.SetActive(isActive);
    }

    private void OnClickShowQuestion()
    {
        // Toggles the popup without affecting the timer.
        objQuestion.SetActive(!objQuestion.activeInHierarchy);
    }

    public void SetStatusObjQuestion(bool isStatus)
    {
        objQuestion.SetActive(isStatus);
    }

    public void SetStatusBtnShowQuestion(bool status)
    {
        btnShowQuestion.interactable = status;
    }
}
