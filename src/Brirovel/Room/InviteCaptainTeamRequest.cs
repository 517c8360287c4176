/*
 * The invited user, the team and the room, each given as a string id.
 */
namespace Brirovel.Room
{
    public class InviteCaptainTeamRequest
    {
        public string UserIdWasInvited { get; set; }
        public string TeamId { get; set; }
        public string RoomId { get; set; }
    }
}
