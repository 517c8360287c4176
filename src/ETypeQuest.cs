/// <summary>
/// Splits quests into daily and achievement kinds and names quest tasks, numbered from 1.
/// </summary>
public enum EQuestType
{
    DailyQuest,
    Achievement
}

public enum ETypeQuest
{
    Login = 1,
    GiftFriend,
    VisitMap,
    ShootScore,
    MathBattle
}
