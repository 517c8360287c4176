/*
 * The status, message code, game type and room info of a join attempt.
 */
using Brirovel.Common.Enum;

namespace Brirovel.Room
{
    public class JoinRoomResponse
    {
        public EnumStatus Status { get; set; }
        public MessageCode Message { get; set; }
        public GameType GameType { get; set; }
        public RoomInfo RoomInfo { get; set; }
    }
}
