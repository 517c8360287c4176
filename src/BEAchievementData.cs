/*
 * Holds the parsed achievement response and splits it two ways. Entries that have an icon index
 * become list rows for the achievement tab, and an entry without one is taken as the gift entry.
 * Each row is built by BEAchievementDto.ToDailyQuestItemData, which copies the name, progress and
 * rewards from the entry and its AchievementConfig. It also turns the image index strings into
 * 1-based sprite numbers that DailyQuest later shifts back to 0-based array positions.
 */
using System;
using System.Collections.Generic;

//Build Object to presen API(id="md-085") return
public class BEAchievementData
{
    public List<BEAchievementDto> ListAchievement;
    public int TotalMilestones;

    /// <summary>
    /// convert to list Achievement at tab 1
    /// </summary>
    public List<DailyQuestItemData> GetListDailyQuestData()
    {
        var result = new List<DailyQuestItemData>();
        // Keeps the server order; entries with a null or empty ImageIndex are left out here
        // because GetAchievementGift reads them instead.
        foreach (var element in ListAchievement)
        {
            if(!String.IsNullOrEmpty(element.ImageIndex))
            {
                result.Add(element.ToDailyQuestItemData());
            }
        }
        
        return result;
    }

    /// <summary>
    /// get BEAchievementDto for gift AchievementData at tab 2
    /// </summary>
    /// <returns></returns>
    public BEAchievementDto GetAchievementGift()
    {
        BEAchievementDto achievementForGift = new BEAchievementDto();
        // The loop has no break, so if several entries lack an ImageIndex the last one wins; if
        // none do, the freshly made empty DTO is returned rather than null.
        foreach (var element in ListAchievement)
        {
            if (String.IsNullOrEmpty(element.ImageIndex))
            {
                achievementForGift = element;
            }
        }

        return achievementForGift;
    }
}

//Object model to preset API(id="md-085") return
public class BEAchievementDto 
{
    public string AchievementId;
    public string AchievementName;
    public int Milestone;
    public long ProcessingPoint;
    public string Description;
    public string DescriptionProfile;
    public string ImageIndex;
    public string BgImageIndex;
    public bool IsFinish;
    public List<bool> ListReceived;
    public BEAchievementConfig AchievementConfig;
    public List<BEAchievementConfig> AllLevelConfig;

    public DailyQuestItemData ToDailyQuestItemData()
    {
        var data = new DailyQuestItemData()
        {
            AchievementId = this.AchievementId,
            name = this.AchievementName,
            description = this.Description,
            value = this.AchievementConfig.LimitPoint,
            actualValue = this.ProcessingPoint,
            gold = this.AchievementConfig.GoldReward,
            exp = this.AchievementConfig.ExpReward,
            isShowStar = true,
            numberStar = this.Milestone,
            isFinish = this.IsFinish
        };

        // Drops the first five characters, parses the rest and adds one; a remainder of "3" gives
        // indexBg 4, which DailyQuest maps to background (4 - 1) % 5 = 3.
        if (!String.IsNullOrEmpty(BgImageIndex))
            data.indexBg = Convert.ToInt32(BgImageIndex.Substring(5)) + 1;

        // Same scheme with the first three characters dropped; the +1 is undone by the indexIcon -
        // 1 in DailyQuest.ToDataForInit.
        if (!String.IsNullOrEmpty(ImageIndex))
            data.indexIcon = Convert.ToInt32(ImageIndex.Substring(3)) + 1;

        return data;
    }
}

public class BEAchievementConfig
{
    public int GoldReward;
    public int ExpReward;
    public int LimitPoint;
    public string Description;
    public bool IsReceive;
}
