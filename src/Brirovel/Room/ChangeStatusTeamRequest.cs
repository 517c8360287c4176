/*
 * Identifies a team, a room and a user by string ids.
 */
namespace Brirovel.Room
{
    public class ChangeStatusTeamRequest
    {
        public string TeamId { get; set; }
        public string RoomId { get; set; }
        public string UserId { get; set; }
    }
}
