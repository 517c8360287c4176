/*
 * Row model shared by daily quests and achievements. The two DTO converters fill the fields they
 * know, and DailyQuest adds sprites. ChangeToDaily or ChangeToAchievement then sets eDailyType,
 * which DailyQuestItem switches on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class DailyQuestItemData
{
    public string name;
    public string description;
    public long value;
    public long actualValue;
    public int actualExp;
    public int actualGold;
    public int gold;
    public int silver;
    public int energy;
    public int exp;
    public Sprite sprDecribe;
    public bool isShowStar;
    public int numberStar;
    public Sprite sprBg;
    public int indexIcon;

    public int id;
    public bool isCompleted;
    public bool isReceivedReward;
    public int type;
    public ETypeQuest typeQuest;

    public string AchievementId;
    public bool isFinish;

    public int indexBg;

    public EQuestType eDailyType;

    public void ChangeToDaily()
    {
        eDailyType = EQuestType.DailyQuest;
        isShowStar = false;
        // Daily rows never show stars, so the count is cleared too.
        numberStar = 0;
    }

    public void ChangeToAchievement()
    {
        eDailyType = EQuestType.Achievement;
        // numberStar is left as the converter set it from the achievement's milestone.
        isShowStar = true;
    }
}
