/*
 * Answer submission: the question's Guid, the answer text, a team id and a display name.
 */
using System;

namespace Brirovel.Room
{
    public class SailingGameAnswerRequestDTO
    {
        public Guid QuestionId { get; set; }
        public string Answer { get; set; }
        public string TeamId { get; set; }
        public string DisplayName { get; set; }
    }
}
