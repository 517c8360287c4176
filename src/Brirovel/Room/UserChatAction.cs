/*
 * Chat channels with values 0 to 3; GLOBAL_CHAT, at zero, is the default.
 */
namespace Brirovel.Room
{
    public enum UserChatAction
    {
        GLOBAL_CHAT = 0,
        FRIEND_CHAT = 1,
        ROOM_CHAT = 2,
        TEAM_CHAT = 3
    }
}
