/*
 * A room id, user id, player index and room password.
 */
namespace Brirovel.Room
{
    public class JoinRoomRequest
    {
        public string RoomId { get; set; }
        public string UserId { get; set; }
        public int PlayerIndex { get; set; }
        public string Password { get; set; }
    }
}
