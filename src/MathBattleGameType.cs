/// <summary>
/// Marks a math battle as online or offline.
/// </summary>
public enum MathBattleGameType
{
    ONLINE,
    OFFLINE
}
