// Stand-in for the room server's seat record: one user in a room, with team, seat and ready flags.
namespace GameServer
{
    public class Member
    {
        public User User;
        public string TeamId = "-1";
        public int PositionIndex;
        public bool IsReady;
        public bool IsViewer;
        public bool IsCaptain;
    }
}
