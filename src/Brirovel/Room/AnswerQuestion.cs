/*
 * A question's Guid id paired with the answer text.
 */
using System;

namespace Brirovel.Room
{
    public class AnswerQuestion
    {
        public Guid QuestionId { get; set; }
        public string Answer { get; set; }
    }
}
