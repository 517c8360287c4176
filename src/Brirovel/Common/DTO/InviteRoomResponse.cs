/*
 * A room's id and name, together with the sending user's id and display name.
 */
namespace Brirovel.Common.DTO
{
    public class InviteRoomResponse
    {
        public string RoomId { get; set; }
        public string RoomName { get; set; }
        public string UserIdSend { get; set; }
        public string DisplayNameSend { get; set; }
    }
}
