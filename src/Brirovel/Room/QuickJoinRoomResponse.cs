/*
 * Holds a single message string.
 */
namespace Brirovel.Room
{
    public class QuickJoinRoomResponse
    {
        public string Message { get; set; }
    }
}
