/*
 * Asks for a scoreboard, naming the room only by its id.
 */
using UnityEngine;

namespace Brirovel.Common.DTO
                {
                    public class RequestScoreBoardDto
                    {
                        public string RoomId { get; set; }
}
            }
