/*
 * Represents one scoreboard row: a player's user and display names, id, character, scores, role
 * flags, rewards and totals, level progress, reward items, math time and character count, typing
 * speed and rank, and equipment.
 */
using System.Collections.Generic;
using UnityEngine;
using Brirovel.Common.Enum;

namespace Brirovel.Common.DTO
                {
                    public class PlayerScoreBoard
                    {
                        public string UserName { get; set; }
                        public string DisplayName { get; set; }
                        public string UserId { get; set; }
                        /// <summary>
                        /// Character index and the three scores start at zero and the role flags at
                        /// false, so a row nobody has filled shows no points and no role.
                        /// </summary>
                        public int CharacterIndex { get; set; } = 0; 
                        public int InvidualScore { get; set; } = 0; 
                        public int TeamScore { get; set; } = 0; 
                        public int TemporarilyScore { get; set; } = 0; 
                        public bool IsCaptain { get; set; } = false; 
                        public bool IsRoomOwner { get; set; } = false;
                        public long GoldReward { get; set; }
                        public long ExpReward { get; set; }
                        public long TotalGold { get; set; }
                        public long TotalExp { get; set; }
                        public int Level { get; set; }
                        public int PositionIndex { get; set; }
                        public long ExpToNextLevel { get; set; }
                        /// <summary>
                        /// Named RewardItems, while the game and end-game records call their item
                        /// list ReceivedItems, so a name-based mapping between them leaves this
                        /// list empty.
                        /// </summary>
                        public List<_1.Game.Scripts.DTO.RewardItem> RewardItems { get; set; }
                        public bool IsViewer { get; set; }

                        // MATH INFOR
                        public int Time { get; set; }
                        public int TotalCharacters { get; set; }

                        //Typing Infor
                        public int WPM { get; set; }
                        public int Rank { get; set; }
                        public Dictionary<BodyPositionEnum, string> CharacterEquipments { get; set; }
}
            }
