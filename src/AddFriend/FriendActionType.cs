/*
 * Names actions on a friendship, ending with an UN_KNOWN fallback value.
 */
namespace AddFriend
{
    public enum FriendActionType: int
    {
        SEND_REQUEST, CANCEL_REQUEST, ACCEPT, DECLINE, UN_FRIEND, UN_KNOWN
    }
}
