/*
 * Carries one player's in-game record: identity and character, role flags, individual, team and
 * temporary scores, gold and experience rewards with running totals and level progress, received
 * items, math time and character count, typing speed, and equipment by body position.
 */
using Brirovel.Common.Enum;
using System.Collections.Generic;
namespace Brirovel.Common.DTO
                {
                    public class PlayerGameDTO
                    {
                        public string DisplayName { get; set; }
                        public string UserId { get; set; }
                        public int CharacterIndex { get; set; } = 0;
                        /// <summary>
                        /// The three scores start at zero and are stored apart, so setting one
                        /// never changes the others.
                        /// </summary>
                        public int InvidualScore { get; set; } = 0;                
                        public int TeamScore { get; set; } = 0;                    
                        public int TemporarilyScore { get; set; } = 0;              
                        public bool IsCaptain { get; set; } = false;                
                        public bool IsRoomOwner { get; set; } = false;          
                        /// <summary>
                        /// Rewards, totals and ExpToNextLevel are longs, so they can exceed the int
                        /// range used by the scores and level.
                        /// </summary>
                        public long GoldReward { get; set; }
                        public long ExpReward { get; set; }
                        public long TotalGold { get; set; }
                        public long TotalExp { get; set; }
                        public int Level { get; set; }
                        public int PositionIndex { get; set; }
                        public long ExpToNextLevel { get; set; }
                        /// <summary>
                        /// Starts null when not assigned, so a reader may find no list at all.
                        /// </summary>
                        public List<_1.Game.Scripts.DTO.RewardItem> ReceivedItems { get; set; }
                        public bool IsViewer { get; set; }
                        // MATH INFOR
                        public int Time { get; set; }
                        public int TotalCharacters { get; set; }

                        //Typing Infor
                        public int WPM { get; set; } = 0;
                        public Dictionary<BodyPositionEnum, string> CharacterEquipments { get; set; }

    }
            }
