/*
 * Shows one achievement row on top of BaseQuestItem. It decides the row's state from the progress
 * counters and the isFinish flag, and sends claims through API.PostAchievementReward.
 */
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

[System.Serializable]
public class AchievementItem : BaseQuestItem
{
    [SerializeField] private Sprite[] sprBg;
    [SerializeField] private Sprite[] sprIcon;
    [SerializeField] private Image imgBg;
    [SerializeField] private Image imgIcon;
    [SerializeField] private StarDisplay starDisplay;
    protected override bool CheckCompleteNotReceived()
    {
        return Data.actualValue >= Data.value;
    }
    protected override bool CheckNotComplete()
    {
        return Data.actualValue < Data.value;
    }
    protected override bool CheckReceived()
    {
        return Data.isFinish;
    }
    public override void Init(DailyQuestItemData quest)
    {
        base.Init(quest);
        // Both indexes are 1-based. The background wraps, so with three sprites indexBg 5 picks
        // (5-1)%3 = 1, while indexIcon must lie between 1 and sprIcon.Length.
        imgBg.sprite = sprBg[(Data.indexBg - 1) % sprBg.Length];
        imgIcon.sprite = sprIcon[(Data.indexIcon - 1)];
        starDisplay.CurrentStars = Data.numberStar;
    }
    protected override void OnClickButtonClaimCompleteNotReceived()
    {
        // Saves the scroll position before posting. Because the base override is not called, the
        // button's interactable state is left unchanged.
        DailyQuest.Instance.SavePosScrollView();
        API.PostAchievementReward(this);
    }
    protected override void OnClickButtonClaimNotComplete()
    {
        base.OnClickButtonClaimNotComplete();
    }

    protected override void SetIconDone()
    {
        base.SetIconDone();
        iconDone.SetActive(Data.numberStar >= 5);
    }
    protected override void SetButtonClaimNotComplete()
    {
        base.SetButtonClaimNotComplete();
        btnClaim.interactable = false;
        txtBtn.text = "Nhận";
    }
}
