using System;
using System.Collections.Generic;
using UnityEngine;

// model request to presen API(id="md-078")
[Serializable]
public class DailyNPCDetail
{
    public int id;
    public string name;
    public string description;
    public int value;
    public int exp;
    public int gold;
    public int dailyQuestSettingId;
}

[SerializeField]
public class ListRewardAchievementGift
{
    public List<int> ListReward; //0: chưa claim, 1: đã claim, -1 không thể claim

    public ListRewardAchievementGift()
    {
        ListReward = new List<int>();
    }
}
