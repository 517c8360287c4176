/*
 * Names a friendship's stage, from CAN_SEND_RQ through to FRIEND.
 */
namespace AddFriend
{
    public enum FriendMode: int
    {
        CAN_SEND_RQ, CAN_CANCEL_RQ, WAIT_CONFIRM, FRIEND
    }
}
