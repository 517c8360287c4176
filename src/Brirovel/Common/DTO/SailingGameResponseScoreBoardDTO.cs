/*
 * Returns a sailing game scoreboard as a list of boat records.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Brirovel.Common.DTO
                {
    public class SailingGameResponseScoreBoardDTO
    {
        public List<BoatInfoDTO> listBoats { get; set; }
    }
}
