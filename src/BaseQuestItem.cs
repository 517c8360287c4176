/*
 * Base for a quest or achievement row. Init stores the item data, asks subclasses through the
 * Check* overrides which claim state applies, and then sets the button, reward labels, done icon,
 * progress slider, text and picture. Subclasses supply the state tests and the click and display
 * behaviour. Hovering raises the shared describe events with the description and an anchor
 * position.
 */
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
[System.Serializable]
public class BaseQuestItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] protected Image pp;
    [SerializeField] protected GameObject iconDone;
    [SerializeField] protected ImageSlider imgSliderTarget;
    [SerializeField] protected DecribeElement decribeElementGold;
    [SerializeField] protected DecribeElement decribeElementSilver;
    [SerializeField] protected DecribeElement decribeElementEnergy;
    [SerializeField] protected DecribeElement decribeElementExp;
    [SerializeField] protected TextMeshProUGUI txtContent;

    [SerializeField] protected Button btnClaim;
    [SerializeField] protected Transform describePos;
    [SerializeField] protected TMP_Text txtBtn;
    private DailyQuestItemData _data;
    public DailyQuestItemData Data { get => _data; }
    public virtual void Init(DailyQuestItemData quest)
    {
        // Must be stored first, because every step below reads Data through the overrides.
        _data = quest;

        SetButtonClaim();
        SetValueDecribeElement(decribeElementGold, _data.gold);
        SetValueDecribeElement(decribeElementSilver, _data.silver);
        SetValueDecribeElement(decribeElementEnergy, _data.energy);
        SetValueDecribeElement(decribeElementExp, _data.exp);

        SetIconDone();

        SetSliderTarget();

        txtContent.text = _data.name;
        pp.sprite = _data.sprDecribe;
    }
    protected void SetSliderTarget()
    {
        // Passes current and target progress, for example 3 and 5, with a format that places them
        // as {0} and {1}.
        imgSliderTarget.Initialize(Data.actualValue, Data.value, "{0}/{1}");
    }
    protected virtual void SetImageIcon()
    {

    }

    protected virtual void SetIconDone()
    {

    }
    #region DecribeQuest
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Skips hover events that arrive before Init has set data.
        if (_data == null)
            return;
        QuestAchievement.EventManager.OnShowDescribe?.Invoke(_data.description, describePos);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (_data == null)
            return;

        QuestAchievement.EventManager.OnHideDescribe?.Invoke();
    }
    #endregion

    #region DecribeElement
    private void SetValueDecribeElement(DecribeElement element, int value)
    {
        // A zero or negative reward hides its element; a gold value of 50 shows as "50".
        if (value <= 0)
        {
            element.Disable();
            return;
        }
        element.SetContent(value.ToString());
    }

    #endregion

    #region ButtonClaim
    private void SetButtonClaim()
    {
        // The checks run in this order, so received beats claimable and claimable beats not
        // complete. If none is true, the button is left untouched.
        if (CheckReceived())
        {
            SetButtonClaimReceived();
        }
        else if (CheckCompleteNotReceived())
        {
            SetButtonClaimCompleteNotReceived();
        }
        else if (CheckNotComplete())
        {
            SetButtonClaimNotComplete();
        }
    }
    protected virtual bool CheckNotComplete()
    {
        return false;
    }
    protected virtual bool CheckCompleteNotReceived()
    {
        return false;
    }

    protected virtual bool CheckReceived()
    {
        return false;
    }

    protected virtual void OnClickButtonClaimNotComplete()
    {
    }

    protected virtual void OnClickButtonClaimCompleteNotReceived()
    {
        // Disables the button so later clicks send no second claim from this row.
        btnClaim.interactable = false; 

    }

    protected virtual void SetButtonClaimNotComplete()
    {
    }
    private void SetButtonClaimCompleteNotReceived()
    {
        btnClaim.interactable = true;
        txtBtn.text = "Nhận";
        // Clears old handlers first so a reused row does not fire several claims for one click.
        btnClaim.onClick.RemoveAllListeners();
        btnClaim.onClick.AddListener(OnClickButtonClaimCompleteNotReceived);
    }


    public void SetButtonClaimReceived()
    {
        btnClaim.interactable = false;
        txtBtn.text = "Đã nhận";
    }

    #endregion
}
