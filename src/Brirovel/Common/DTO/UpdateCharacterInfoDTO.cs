/*
 * Carries a player's id, name, level and equipment keyed by body position; the equipment
 * dictionary starts null until a caller assigns one.
 */
using Brirovel.Common.Enum;
using System.Collections.Generic;

namespace Brirovel.Common.DTO
                {
                    public class UpdateCharacterInfoDTO
                    {
                        public string UserId { get; set; } = "";                          // Mã số id người chơi
                        public string PlayerName { get; set; } = string.Empty;
                        public int Level { get; set; } = 0;
                        public Dictionary<BodyPositionEnum, string> CharacterEquipments { get; set; }

    }
            }
