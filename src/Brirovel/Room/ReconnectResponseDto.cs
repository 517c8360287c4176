/*
 * Data for rejoining a room: the room id and password, game type, the host and port to connect to,
 * the room owner, room name and viewer flag.
 */
namespace Brirovel.Room
{
    public class ReconnectResponseDto
    {
        public string RoomId { get; set; }
        public string Password { get; set; }
        public GameType GameType { get; set; }
        public int Port { get; set; }
        public string Host { get; set; }
        public string RoomOwner { get; set; }
        public string RoomName { get; set; }
        public bool IsViewer { get; set; }
    }
}
