/// <summary>
/// Serializable data holder that pairs a user with star counts and a position.
/// </summary>
[System.Serializable]
public class ChallengeTypingDTO
{
    public string id;
    public string user_id;
    public int leaderboard_star;
    public string userName;
    public int current_user_star;
    public int position;
}
