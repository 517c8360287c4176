/*
 * Stores the quest and achievement rows parsed from API responses and tells the open quest screen
 * when they change. Each load handler replaces its list wholesale, raises its Loaded event for
 * subscribers and hides the loading overlay. Reward handlers refresh the user info, and for
 * achievements they also re-request the achievement list so the screen redraws with fresh
 * progress.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class DailyQuestManager : Singleton<DailyQuestManager>
{
    public List<DailyQuestItemData> DailyQuestDatas = new List<DailyQuestItemData>(); //mở panel lên tự lấy
    public List<DailyQuestItemData> AchievementDatas = new List<DailyQuestItemData>(); //real-time từ NPC
    public List<int> ActualListCanReceive = new List<int>(); //can be claim reward
    public int TotalMilestones { get; set; }

    public BEAchievementDto LastAchievementElementForGift;

    public Action LoadedDailyQuest;
    public Action LoadedAchievementQuest;

    #region Functions

    public void HandleDailyQuestData(string res)
    {
        // Expects a list envelope whose data holds the daily quest entries.
        DataListAPI<BESingleDailyQuest> data = JsonConvert.DeserializeObject<DataListAPI<BESingleDailyQuest>>(res);
        DailyQuestDatas = BESingleDailyQuest.ToListDailyQuestItemData(data.data);
        Debug.Log("JALBEBEX DailyQuestData " + JsonConvert.SerializeObject(DailyQuestDatas));
        LoadedDailyQuest?.Invoke();
        Singleton<LoadingManager>.Instance.Hide();
    }

    public void HandleDailyAchievement(string res)
    {
        DataAPI<BEAchievementData> data = JsonConvert.DeserializeObject<DataAPI<BEAchievementData>>(res);
        // The response is split three ways: rows for entries with an icon, the gift entry without
        // one, and the full list handed to the profile.
        AchievementDatas = data.data.GetListDailyQuestData();
        LastAchievementElementForGift = data.data.GetAchievementGift();
        TotalMilestones = data.data.TotalMilestones;
        Singleton<ProfileManager>.Instance.ProfileAchivements = data.data.ListAchievement;

        Debug.Log("JALBEBEX TotalMilestones: " + TotalMilestones + " AchievementDatas " + JsonConvert.SerializeObject(AchievementDatas));
        // The lists and milestone total are set before the event is raised, since the screen reads
        // them in its handler.
        LoadedAchievementQuest?.Invoke();
        Singleton<LoadingManager>.Instance.Hide();
    }

    public void HandlePutAchievement(string res)
    {
        JsonConvert.DeserializeObject<DataAPI<BEAchievementDto>>(res);
        API.GetAndUpdateUserInfo(false);
        Singleton<LoadingManager>.Instance.Hide();
    }

    public void HandleAchievementRewardGift(string res)
    {
        API.GetDailyAchievement(false);
        Singleton<LoadingManager>.Instance.Hide();
    }

    public void HandleDailyNPCDetailData(UnityWebRequest webDataResult)
    {

    }

    public void HandleDailyRewardItem(string apiString, BaseQuestItem item)
    {
        API.GetAndUpdateUserInfo(false);
        // Marks the claimed row as received once the server has answered.
        item.SetButtonClaimReceived();
        Singleton<LoadingManager>.Instance.Hide();
    }

    public void HandleAchievementRewardItem(string apiString, BaseQuestItem item)
    {
        API.GetAndUpdateUserInfo(false);
        // Waits half a second before reloading achievements and hiding the loader; the user info
        // request sent just above runs in the meantime.
        DOTween.Sequence()
                .AppendInterval(0.5f)
                .OnComplete(() =>
                {
                    API.GetDailyAchievement(false);
                    Singleton<LoadingManager>.Instance.Hide();
                });
    }

    public void HandleTriggerNPC(string res)
    {
    }

    #endregion Functions
}
