/*
 * Three typing contexts with fixed values: Training 0, Contest 1 and TryContest 2.
 */
namespace DraneTia
{
    public enum TypingContext
    {
        Training = 0,
        Contest = 1,
        TryContest = 2
    }
}
