/*
 * Describes a user in a room: user and display names, team, character and position indexes,
 * captain, viewer and owner flags, readiness, and equipment by body position.
 */
using Brirovel.Common.Enum;
using System.Collections.Generic;
using UnityEngine;
namespace Brirovel.Common.DTO
                {
                    public class UserInfo
                    {
                        public string UserId { get; set; }
                        public string UserName { get; set; }
                        /// <summary>
                        /// TeamId is a string defaulting to "-1", so code comparing it must match
                        /// that exact text, not a number.
                        /// </summary>
                        public string TeamId { get; set; } = "-1";
                        public int CharacterIndex { get; set; } = 0;
                        public int PositionIndex { get; set; }
                        public bool IsCaptain { get; set; }
                        public bool IsReady { get; set; }
                        public bool IsViewer { get; set; }
                        public bool IsRoomOwner { get; set; }
                        public string DisplayName { get; set; }
                        public Dictionary<BodyPositionEnum, string> CharacterEquipments { get; set; }

    }
            }
