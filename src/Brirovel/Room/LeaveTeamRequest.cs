/*
 * The team, user and room ids, all as strings.
 */
namespace Brirovel.Room
{
    public class LeaveTeamRequest
    {
        public string TeamId { get; set; }
        public string UserId { get; set; }
        public string RoomId { get; set; }
    }
}
