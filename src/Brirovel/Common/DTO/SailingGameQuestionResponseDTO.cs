/*
 * Question data: a Guid id, its index out of TotalQuestionCount, a title, a description, a Time
 * value and the question type.
 */
using System;

namespace Brirovel.Common.DTO
{
    public class SailingGameQuestionResponseDTO
    {
        public Guid QuestionId { get; set; }
        public int Index { get; set; }
        public int TotalQuestionCount { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int Time { get; set; }
        public QuestionType QuestionType { get; set; }
    }
}
