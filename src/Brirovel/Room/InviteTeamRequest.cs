/*
 * The receiver, the team and the room, each as a string id.
 */
namespace Brirovel.Room
{
    public class InviteTeamRequest
    {
        public string ReceiverId { get; set; }
        public string TeamId { get; set; }
        public string RoomId { get; set; }
    }
}
