/*
 * Three action codes with fixed values 0 to 2.
 */
namespace Brirovel.Room
{
    public enum BoatingGameAction
    {
        REQUEST_QUESTION = 0,
        ANSWER_QUESTION = 1,
        SCORE_BOARD = 2
    }
}
