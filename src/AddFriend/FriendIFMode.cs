/*
 * Names the friend-list view modes, with UNKNOW as the last value.
 */
namespace AddFriend
{
    public enum FriendIFMode: int
    {
        MY_FRIEND,
        RQ_RECEIVED_LIST,
        RQ_SENDED_LIST,
        SEARCH,
        UNKNOW
    }
}
