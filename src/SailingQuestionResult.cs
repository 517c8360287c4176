/*
 * Fills the answer-result popup. Init sets the title, reward, total score and the matching pair of
 * right or wrong icons. ChangeActiveStatusPopup shows or hides the popup separately, so calling
 * Init does not open it.
 */
using TMPro;
using UnityEngine;

public class SailingQuestionResult : MonoBehaviour
{
    [SerializeField]
    private GameObject popupSailingQuestionResult;

    [SerializeField]
    private TMP_Text titleTMP;

    [SerializeField]
    private GameObject iconTitleTrue;

    [SerializeField]
    private GameObject iconTitleFalse;

    [SerializeField]
    private GameObject iconTrue;

    [SerializeField]
    private GameObject iconFalse;

    [SerializeField]
    private TMP_Text totalScoreTMP;

    [SerializeField]
    private TMP_Text rewardTMP;

    public void Init(bool result, int rewardCore, int totalScore) {

        // A correct answer shows the reward with a plus sign, so 10 becomes +10. A wrong answer
        // shows the value as it is, so a negative reward keeps its own minus sign.
        if(result) {
            titleTMP.text = "Chúc mừng đội bạn đã trả lời đúng";
            rewardTMP.text = "+"+rewardCore.ToString();
            iconTitleTrue.SetActive(true);
            iconTrue.SetActive(true);
            iconTitleFalse.SetActive(false);
            iconFalse.SetActive(false);
            
        } else {
            titleTMP.text = "Rất tiếc câu trả lời sai rồi. Cố gắng câu sau nhé!";
            rewardTMP.text = rewardCore.ToString();

            iconTitleFalse.SetActive(true);
            iconFalse.SetActive(true);
            iconTitleTrue.SetActive(false);
            iconTrue.SetActive(false);
        }

        // The score is followed by a smaller white suffix word.
        totalScoreTMP.text = totalScore.ToString() + "<color=white><size=40>điểm</size></color>";
    }

    public void ChangeActiveStatusPopup(bool status) {
        popupSailingQuestionResult.SetActive(status);
    }
}
