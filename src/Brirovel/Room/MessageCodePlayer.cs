/*
 * Either NONE or ROOM_HAS_CLOSED, valued zero and one.
 */
namespace Brirovel.Room
{
    public enum MessageCodePlayer
    {
        NONE = 0,
        ROOM_HAS_CLOSED = 1
    }
}
