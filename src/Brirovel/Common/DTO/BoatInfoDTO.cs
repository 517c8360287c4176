/*
 * Holds one boat's crew of player records, with its total score, its score for this question, its
 * index and its rank.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brirovel.Common.DTO
                {
                    public class BoatInfoDTO
                    {
                        public List<PlayerGameDTO> ListPlayerSocket { get; set; }
                        public int Score { get; set; }
        public int Index { get; set; }
        public int Rank {get;set;}
        public int ScoreForThisQuestion { get; set; }
    }
            }
