using System;

// model request to presen API(id="md-085")
[Serializable]
public class BEUpdateAchievementRequestDto
{
    public string achievementId;
}

// model response to presen API(id="md-085")
public class BEUpdateAchievementResponse
{
    public BEAchievementDto NewAchievement;
    public int TotalMilestones;
}
