/*
 * Asks to start the game in a room, tagged with a request id and the ids of users marked ready.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;

namespace Brirovel.Common.DTO
                {
                    public class StartGameRequest
                    {
                        public string RoomId { get; set; }
                        public string RequestID { get; set; }
                        public List<string> ListUserIdReady { get; set; }
}
            }
