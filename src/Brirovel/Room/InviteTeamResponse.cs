/*
 * The sender's user name and the team id, both strings.
 */
namespace Brirovel.Room
{
    public class InviteTeamResponse
    {
        public string SenderUserName { get; set; }
        public string TeamId { get; set; }
    }
}
