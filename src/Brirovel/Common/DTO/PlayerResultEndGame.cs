using System.Collections.Generic;
using UnityEngine;
using Brirovel.Common.Enum;

namespace Brirovel.Common.DTO
                {
                    /// <summary>
                    /// Holds one player's end-of-game result: identity, character index, in-game
                    /// scores and role flags, gold and experience earned with new totals and level
                    /// progress, received reward items, position, viewer flag, and typing results
                    /// as correct words, rank and words per minute.
                    /// </summary>
                    public class PlayerResultEndGame
                    {
                        public string DisplayName { get; set; }
                        public string UserId { get; set; } // ma so id nguoi chơi
                        public int CharacterIndex { get; set; } = 0; // ma hinh cua nguoi choi
                        public int InvidualScore { get; set; } = 0; // diem ca nhan in game
                        public int TeamScore { get; set; } = 0; // diem cua nhan vien team do dóng góp
                        public int TemporarilyScore { get; set; } = 0; // diem tam thoi de tinh xem submit vao team khi nao
                        public bool IsCaptain { get; set; } = false; // co phai team leader hay khong khi trong game
                    public bool IsRoomOwner { get; set; } = false; // có phải chủ phòng hay không
                    /// <summary>
                    /// Gold and experience values are longs, wider than the int scores, so large
                    /// accumulated totals fit.
                    /// </summary>
                    public long GoldReward { get; set; }
                        public long ExpReward { get; set; }
                        public long TotalGold { get; set; }
                        public long TotalExp { get; set; }
                        public int Level { get; set; }
                        public long ExpToNextLevel { get; set; }
                        /// <summary>
                        /// Null unless set; unlike the game and scoreboard records, this type
                        /// carries no equipment dictionary.
                        /// </summary>
                        public List<_1.Game.Scripts.DTO.RewardItem> ReceivedItems { get; set; }
                        public int PositionIndex { get; set; }
                        public bool IsViewer { get; set; }

                        //Typing Infor
                        public int CorrectWords { get; set; }
                        /// <summary>
                        /// A plain int with no default, so it reads zero until a result sets it.
                        /// </summary>
                        public int Rank { get; set; }
                        public int WPM { get; set; }
    }
            }
