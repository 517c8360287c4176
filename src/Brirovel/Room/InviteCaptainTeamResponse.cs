/*
 * Holds the list of sailing players in the team.
 */
using System.Collections.Generic;

namespace Brirovel.Room
{
    public class InviteCaptainTeamResponse
    {
        public List<SailingGamePlayer> listUserInTeam { get; set; }
    }
}
