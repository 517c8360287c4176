/*
 * Outgoing chat payload: the message plus whichever receiver, room or team id the channel needs.
 */
namespace Chat
{
    public class ChatSendDTO
    {
        public string Message { get; set; }
        public string ReceiverId { get; set; }
        public string RoomId { get; set; }
        public string TeamId { get; set; }
    }
}
