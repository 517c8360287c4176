/*
 * A question's Guid, its text, and a float time to answer.
 */
using System;

namespace Brirovel.Room
{
    public class SingleAnswerQuestionDTO
    {
        public Guid Id { get; set; }
        public string Question { get; set; }
        public float TimeToAnswer { get; set; }
    }
}
