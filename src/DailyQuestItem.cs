/*
 * Draws one quest or achievement row from a DailyQuestItemData and handles its claim button and
 * hover tooltip. Init must run first, since every other member reads _data. Init picks
 * claim-button and received-marker rules by eDailyType, hides reward lines whose amount is not
 * positive, and shows stars only for rows flagged for them. Clicking claim tells DailyQuest to
 * remember the list position and then disables the button.
 */
using QuestAchievement;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DailyQuestItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Slider")]
    [SerializeField]
    private ImageSlider imgSliderTarget;
    [Header("Reward")]
    [SerializeField]
    private DecribeElement decribeElementGold;
    [SerializeField]
    private DecribeElement decribeElementSilver;
    [SerializeField]
    private DecribeElement decribeElementEnergy;
    [SerializeField]
    private DecribeElement decribeElementExp;

    [SerializeField]
    private TextMeshProUGUI txtContent;
    [SerializeField]
    private Image imgDescibe;
    [SerializeField]
    private StarDisplay mutilEnableStar; 
    [SerializeField]
    private Image imgBg;
    [SerializeField]
    private SelectableElement btnClaim;
    [SerializeField]
    private GameObject objReceived;
    [SerializeField]
    private TextMeshProUGUI txtQuestCount;
    [SerializeField]
    private Transform describePos;

    [SerializeField]
    private DailyQuestItemData _data;
    public DailyQuestItemData Data { get { return _data; } }


    public void Init(DailyQuestItemData quest)
    {
        _data = quest;
        SetButtonClaim();

        SetValueDecribeElement(decribeElementGold, _data.gold);
        SetValueDecribeElement(decribeElementSilver, _data.silver);
        SetValueDecribeElement(decribeElementEnergy, _data.energy);
        SetValueDecribeElement(decribeElementExp, _data.exp);

        // The progress bar runs from actualValue toward value and is labelled as actual/target.
        imgSliderTarget.Initialize(_data.actualValue, _data.value,"{0}/{1}");
        txtContent.text = _data.name;
        SetImageReceived();

        imgDescibe.sprite = _data.sprDecribe;
        ShowStarGroup();

        imgBg.sprite = _data.sprBg;
    }

    private void SetImageReceived()
    {
        // Daily rows show the received mark once completed; achievement rows show it once they
        // reach five stars.
        switch (_data.eDailyType)
        {
            case EQuestType.DailyQuest:
                objReceived.SetActive(_data.isCompleted);
                break;

            case EQuestType.Achievement:
                objReceived.SetActive(_data.numberStar >= 5);
                break;
        }
    }

    private void SetButtonClaim()
    {
        switch (_data.eDailyType)
        {
            case EQuestType.DailyQuest:
                SetButtonClaimDailyQuest();
                break;
            case EQuestType.Achievement:
                SetButtonClaimAchievement();
                break;
        }

        void SetButtonClaimDailyQuest()
        {
            // Claimable only when completed and not yet rewarded; the button stays selected in
            // every case except after the reward is received.
            btnClaim.Interactable = _data.isCompleted && !_data.isReceivedReward;
            if (_data.isReceivedReward)
            {
                btnClaim.IsSelected = false;
            }
            else
            {
                btnClaim.IsSelected = true;
            }
            btnClaim.OnClick(OnClickClaimDailyQuest);
        }
        void SetButtonClaimAchievement()
        {
            // Achievements have three states: finished rows are fully disabled, rows whose
            // progress has reached the limit can be claimed, and all others stay selected but
            // cannot be clicked.
            if (_data.isFinish)
            {
                btnClaim.DeselectAndNonInteractable();
            }
            else if (_data.actualValue >= _data.value)
            {
                btnClaim.SelectAndInteractable();
            }
            else
            {
                btnClaim.IsSelected = true;
                btnClaim.Interactable = false;
            }
            btnClaim.OnClick(OnClickClaimAchievement);
        }
    }

    private void ShowStarGroup()
    {
        // Rows without stars hide the whole star group rather than showing zero stars.
        if (!_data.isShowStar)
        {
            mutilEnableStar.gameObject.SetActive(false);
            return;
        }
        
        mutilEnableStar.gameObject.SetActive(true);
        mutilEnableStar.CurrentStars = _data.numberStar;
    }

    private void OnClickClaimDailyQuest()
    {
        // Saves the list position first so the reload after the claim returns to this page, then
        // blocks a second click.
        DailyQuest.Instance.SavePosScrollView();
        btnClaim.DeselectAndNonInteractable();
    }
    private void OnClickClaimAchievement()
    {
        DailyQuest.Instance.SavePosScrollView();
        btnClaim.DeselectAndNonInteractable();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Raised only when a listener is attached; describePos is the anchor for the tooltip.
        QuestAchievement.EventManager.OnShowDescribe?.Invoke(_data.description, describePos);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        QuestAchievement.EventManager.OnHideDescribe?.Invoke();
    }

    public void SetButtonClaimWhenRewarded()
    {
        btnClaim.DeselectAndNonInteractable();
    }

    private void SetValueDecribeElement(DecribeElement element, int value)
    {
        // Zero or negative amounts hide the line; SetContent shows it again otherwise, so a reused
        // row brings back a line hidden earlier.
        if (value <= 0)
        {
           element.Disable();
           return;
        }
        element.SetContent(value.ToString());
    }
}
