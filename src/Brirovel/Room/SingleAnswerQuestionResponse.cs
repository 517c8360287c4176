/*
 * A display name with an integer score and total time.
 */
namespace Brirovel.Room
{
    public class SingleAnswerQuestionResponse
    {
        public string DisplayName { get; set; }
        public int Score { get; set; }
        public int TotalTime { get; set; }
    }
}
