/*
 * NONE is zero, and codes 1 to 3 each get a notice in MessageCodeGame.
 */
namespace Brirovel.Room
{
    public enum MessageCodeGameEnum
    {
        NONE = 0,
        FULL_ROOM = 1,
        ROOM_NOT_OPEN = 2,
        CANNOT_JOIN_ROOM = 3
    }
}
