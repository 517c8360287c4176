/*
 * Carries a player's answer to a room invitation: the room, the inviting sender, the receiver's id
 * and display name, and separate accept and decline flags.
 */
using UnityEngine;

namespace Brirovel.Common.DTO
                {
                    public class ResultInviteRoomRequest
                    {
                        public bool IsAccept { get; set; }
                        public string RoomId { get; set; }
                        public string SenderId { get; set; }
                        public string ReceiverDisplayName { get; set; }
                        public string ReceiverId { get; set; }
                        public bool IsDecline { get; set; }
}
            }
