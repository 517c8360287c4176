/*
 * A team id together with its ready flag.
 */
namespace Brirovel.Room
{
    public class ChangeStatusTeamResponse
    {
        public string TeamId { get; set; }
        public bool IsReady { get; set; }
    }
}
