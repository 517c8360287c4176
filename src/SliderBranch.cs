/*
 * Drives the daily-quest milestone bar. It maps the milestone total onto a bar split into equal
 * segments between gift thresholds, labels each threshold, and enables the gift buttons that are
 * reached but not yet received. Initialize refreshes everything on each call, reading
 * TotalMilestones, the received flags and ActualListCanReceive from DailyQuestManager. The
 * claim-all button sends the indices that UpdateListBtnGift collected into ActualListCanReceive,
 * so that method must run before the button can be used.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SliderBranch : MonoBehaviour
{
    [SerializeField] TMP_Text txtAchieStar;
    /// <summary>
    /// Labels for the thresholds after the first one; label i shows limitGifts[i + 1].
    /// </summary>
    [SerializeField] List<TMP_Text> txtLimitGifts;

    /// <summary>
    /// One button per gift; button i matches received flag i and threshold limitGifts[i + 1].
    /// </summary>
    [SerializeField] List<SelectableElement> btn_Gifts;
    [SerializeField] Button btnAchieReciveAll;

    [SerializeField] ImageSlider slider;
    /// <summary>
    /// Write-only. It sets the counter text and moves the bar, which has one equal segment per gap
    /// in limitGifts; each segment fills linearly between its two thresholds.
    /// </summary>
    public int TotalMilestones
    {
        set
        {
            float ratio = value >= limitGifts[limitGifts.Count - 1] ? 1f : 0f;
            // With five thresholds, each segment is 0.25 of the bar.
            float eachPiece = 1f / (limitGifts.Count - 1);

            for (int index = 0; index < limitGifts.Count - 1; index++)
            {
                int left = limitGifts[index];
                int right = limitGifts[index + 1];
                // Worked example: a value of 20 falls in 10..30 at index 1, so ratio = 0.25 + 0.25
                // * 10 / 20 = 0.375 and the bar target is 37.5. A value on a boundary, such as 10,
                // stops in the lower segment and gives 0.25.
                if (value >= left && right >= value)
                {
                    ratio = index * eachPiece + eachPiece * (value - left) / (right - left);
                    break;
                }
            }
            txtAchieStar.text = value.ToString();
            // The ratio is scaled to 0..100 before it is passed to the slider.
            slider.SetTargetValue(ratio * 100);
        }
    }

    /// <summary>
    /// Ascending thresholds starting at 0. TotalMilestones and UpdateListBtnGift both read this
    /// list, so changing its length changes the segment size and the number of gifts.
    /// </summary>
    List<int> limitGifts = new List<int>() { 0, 10, 30, 50, 100 };
    private bool isInitialized;

    /// <summary>
    /// The slider's own Initialize runs only on the first call; everything below refreshes on every
    /// call.
    /// </summary>
    public void Initialize(float currentValue, float maxValue, string displayFormat = "{0}/{1}")
    {
        if (!isInitialized)
        {
            slider.Initialize(currentValue, maxValue, displayFormat);
            isInitialized = true;
        }

        // Removing the listeners first keeps repeated Initialize calls from stacking claim
        // handlers that would each send the request.
        btnAchieReciveAll.onClick.RemoveAllListeners();
        btnAchieReciveAll.onClick.AddListener(OnClickAchieReceiveAll);

        // Assigning this property runs its setter, which updates the counter text and the bar.
        TotalMilestones = DailyQuestManager.Instance.TotalMilestones;
        UpdateTextsLimitGift();
        UpdateListBtnGift();
    }

    private void OnClickAchieReceiveAll()
    {
        // Sends every gift index collected in ActualListCanReceive.
        ListRewardAchievementGift achieReceive = new ListRewardAchievementGift();
        achieReceive.ListReward.AddRange(DailyQuestManager.Instance.ActualListCanReceive);

        API.PutAchievementRewardGift(achieReceive);
    }


    private void UpdateListBtnGift()
    {
        // Starts disabled and is turned on only when at least one gift below is claimable.
        btnAchieReciveAll.interactable = false;

        int currentIndex = DailyQuestManager.Instance.TotalMilestones;
        List<bool> listAchieReceived = DailyQuestManager.Instance.LastAchievementElementForGift.ListReceived;

        // Without received flags no gift can be judged, so all gift buttons stay off along with
        // claim-all.
        if (listAchieReceived is null)
        {
            for (int i = 0; i < btn_Gifts.Count; i++)
            {
                btn_Gifts[i].DeselectAndNonInteractable();
            }
            return;
        }

        // One flag per gift, true once the total reaches that gift's threshold; for example, a
        // total of 35 reaches 10 and 30, giving true, true, false, false.
        var listAchieCanShow = new List<bool>() { false, false, false, false };

        for (int indexAchie = 0; indexAchie < listAchieCanShow.Count; indexAchie++)
        {
            if (currentIndex >= limitGifts[indexAchie + 1])
            {
                listAchieCanShow[indexAchie] = true;
            }
        }

        // Indexes both lists by button index, so there can be at most four buttons and each needs
        // a received flag.
        for (int index = 0; index < btn_Gifts.Count; index++)
        {
            // A gift is claimable when it is reached and not yet received; its index is queued for
            // the claim-all request.
            if (!listAchieReceived[index] && listAchieCanShow[index])
            {
                btnAchieReciveAll.interactable = true;

                btn_Gifts[index].SelectAndInteractable();

                if (!DailyQuestManager.Instance.ActualListCanReceive.Contains(index))
                    DailyQuestManager.Instance.ActualListCanReceive.Add(index);
            }
            else
            {
                btn_Gifts[index].DeselectAndNonInteractable();
            }
        }
    }

    private void UpdateTextsLimitGift()
    {
        // With five thresholds, labels 0 to 3 show 10, 30, 50 and 100, and any further label is
        // hidden.
        for (int index = 0; index < txtLimitGifts.Count; index++)
        {
            TMP_Text limitGift = txtLimitGifts[index];
            if (index + 1 < limitGifts.Count)
            {
                limitGift.text = limitGifts[index + 1].ToString();
                limitGift.gameObject.SetActive(true);
            }
            else
            {
                limitGift.gameObject.SetActive(false);
            }
        }
    }
}
