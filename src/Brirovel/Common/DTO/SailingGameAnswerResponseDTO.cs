/*
 * Answer result: the list of boats, a team index, whether the answer was correct, and the reward
 * score.
 */
using System.Collections.Generic;

namespace Brirovel.Common.DTO
{
    public class SailingGameAnswerResponseDTO
    {
        public List<BoatInfoDTO> listBoats { get; set; }
        public int TeamIndex { get; set; }
        public bool IsCorrect { get; set; }
        public int RewardScore { get; set; }
    }
}
