/*
 * Friend action codes with fixed values zero to five; REQUEST_INFO, at zero, is the default.
 */
namespace Brirovel.Common.DTO
{
    public enum UserFriendAction
    {
        REQUEST_INFO = 0,
        NEW_FRIEND_REQUEST = 1,
        ACCEPT_FRIEND_REQUEST = 2,
        DECLINE_FRIEND_REQUEST = 3,
        CANCEL_FRIEND_REQUEST = 4,
        UN_FRIEND = 5
    }
}
