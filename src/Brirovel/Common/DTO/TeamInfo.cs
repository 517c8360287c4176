/*
 * Describes one team in a room: its members, a status starting at NOT_READY, its id and index, and
 * size limits defaulting to 3 and 6.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brirovel.Common.DTO
                {
                    public class TeamInfo
                    {
                        /// <summary>
                        /// A HashSet, so adding one user id twice keeps a single entry.
                        /// </summary>
                        public HashSet<string> ListUserInTeam { get; set; }
                        public TeamStatus TeamStatus { get; set; } = TeamStatus.NOT_READY;
                        public string RoomId { get; set; }
                        public string TeamId { get; set; }
                        public string TeamIndex { get; set; }
                        public int MaxPlayerInTeam { get; set; } = 6;
                        public int MinPlayerInTeam { get; set; } = 3;
}
            }
