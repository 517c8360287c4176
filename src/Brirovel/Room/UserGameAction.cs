/*
 * Lists nineteen room and team actions with fixed values 0 to 18. They cover join requests and
 * their rejections, invitations, member join and leave notices, game start and failure, the
 * announced game port and the friend list request.
 */
namespace Brirovel.Room
{
    public enum UserGameAction
    {
        REQUEST_JOIN_ROOM = 0,
        QUICK_JOIN = 1,
        MEMBER_JOINED_ROOM = 2,
        MEMBER_LEFT_ROOM = 3,
        REQUEST_JOIN_TEAM = 4,
        MEMBER_JOINED_TEAM = 5,
        MEMBER_LEFT_TEAM = 6,
        REJECT_JOIN_TEAM = 7,
        INVITE_CAPTAIN = 8,
        INVITE_JOIN_TEAM = 9,
        INVITE_JOIN_ROOM = 10,
        JOIN_ROOM_RESPONSE = 11,
        RESULT_INVITE = 12,
        REJECT_JOIN_ROOM = 13,
        READY_PLAY_GAME = 14,
        START_GAME = 15,
        START_GAME_FAIL = 16,
        ANNOUNCE_PORT_GAME = 17,
        REQUEST_LIST_FRIEND = 18
    }
}
