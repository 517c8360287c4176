/*
 * Lists fourteen connection actions with fixed integer values 0 to 13, among them LOGIN, PING,
 * RECONNECT, ANOTHER_LOGIN and OUT_ROOM_GAME.
 */
namespace Brirovel.Room
{
    public enum UserConnectAction
    {
        LOGIN = 0,
        APPLICATION_QUIT = 1,
        UPDATE_USER_INFO = 2,
        JOIN_MAIN_SCREEN = 3,
        LEAVE_MAIN_SCREEN = 4,
        UPDATE_EQUIPMENT = 5,
        PING = 6,
        PREPARE_PLAY = 7,
        NEW_PLAYER = 8,
        RECONNECT = 9,
        ANOTHER_LOGIN = 10,
        OUT_ROOM_GAME = 11,
        NOT_READY = 12,
        CHECK_CONNECT = 13
    }
}
