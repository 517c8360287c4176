/*
 * Like SocketMessage, but Data is typed as a GameType envelope instead of an object.
 */
using Brirovel.Common.DTO;

namespace Brirovel.Room
{
    public class GameSocketMessage
    {
        public MessageGroup MessageGroup { get; set; }
        public SocketRequestGameType<GameType> Data { get; set; }
    }
}
