/*
 * Marks a friend as online, offline or unknown.
 */
namespace AddFriend
{
    public enum FriendStatus: int
    {
        ONLINE,
        OFFLINE,
        UNKNOWN
    }
}
