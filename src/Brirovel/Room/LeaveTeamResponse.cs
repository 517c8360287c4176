/*
 * The team id, a user name, a position index and the captain's name.
 */
namespace Brirovel.Room
{
    public class LeaveTeamResponse
    {
        public string TeamId { get; set; }
        public string UserName { get; set; }
        public int PositionIndex { get; set; }
        public string CaptainName { get; set; }
    }
}
