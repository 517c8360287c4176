/*
 * Envelope pairing a MessageGroup tag with untyped data; SocketUtils.SendSocketData serializes it
 * to JSON.
 */
using Brirovel.Room;

namespace Brirovel.Common.DTO
{
    public class SocketMessage
    {
        public MessageGroup MessageGroup { get; set; }
        public object Data { get; set; }
    }
}
