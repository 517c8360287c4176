/*
 * Converts daily quest entries from the server into the shared DailyQuestItemData row model used
 * by the quest list, one row per entry in the same order. Stars are switched off for these rows,
 * and the numeric type serves as both the icon number and the quest kind.
 */
using System;
using System.Collections.Generic;

// model request to presen API(id="md-077") and Object elemnent of respore API(id="md-063")
public class BESingleDailyQuest
{
    public int actualValue;
    public int actualExp;
    public int actualGold;
    public bool isCompleted;
    public bool isReceivedReward;
    public int id;
    public string name;
    public string description;
    public int value;
    public int exp;
    public int gold;
    public string startDate;
    public string endDate;
    public int type;
    public int dailyQuestSettingId;

    public DailyQuestItemData ToDailyQuestItemData()
    {
        // type is copied to indexIcon, and DailyQuest picks dailySprIcons[type - 1], so type 2
        // shows the second daily icon and a type below 1 has no icon slot.
        return new DailyQuestItemData()
        {
            id = this.id,
            name = this.name,
            description = this.description,
            value = this.value,
            actualValue = this.actualValue,
            actualExp = this.actualExp,
            actualGold = this.actualGold,
            isCompleted = this.isCompleted,
            isReceivedReward = this.isReceivedReward,
            gold = this.gold,
            exp = this.exp,
            isShowStar = false,
            numberStar = 0,
            indexIcon = type,
            type = type,
            typeQuest = (ETypeQuest)type
        };
    }

    public static List<DailyQuestItemData> ToListDailyQuestItemData(List<BESingleDailyQuest> datas)
    {
        List<DailyQuestItemData> result = new List<DailyQuestItemData>();
        for (int i = 0; i < datas.Count; i++)
        {
            result.Add(datas[i].ToDailyQuestItemData());
        }
        return result;
    }

}
