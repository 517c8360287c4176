/*
 * Join outcome: a success flag, the team, user name, position index, room and a message code.
 */
namespace Brirovel.Room
{
    public class JoinTeamResponse
    {
        public bool IsSuccess { get; set; }
        public string TeamId { get; set; }
        public string UserName { get; set; }
        public int PositionIndex { get; set; }
        public string RoomId { get; set; }
        public MessageCode Message { get; set; }
    }
}
