/// <summary>
/// Names the two ranking buttons, RICH and TYPING_WPM.
/// </summary>
public enum ButtonRankingName
{
    RICH,
    TYPING_WPM,
}
