/*
 * Serializable data carriers: UserStatistic is the payload that ChangeDescription sends, and
 * ReactionDTO describes one reaction between two user ids.
 */
using System;
using Brirovel.Common.Enum;

[Serializable]
public class UserStatistic
{
    public string description;
    public int indexAvatarFrame;
}

[Serializable]
public class ReactionDTO
{
    public string userId { get; set; }
    public string userIdReaction { get; set; }
    public int value { get; set; }
    public ReactionTypeEnum type { get; set; }
}
