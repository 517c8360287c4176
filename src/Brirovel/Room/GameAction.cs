/*
 * Game action codes 0 to 6; DEFAULT, at zero, is the unset value.
 */
namespace Brirovel.Room
{
    public enum GameAction
    {
        DEFAULT = 0,
        SEND_QUESTION = 1,
        ANSWER_QUESTION = 2,
        END_GAME = 3,
        CURRENT_STATE = 4,
        REJECT_RECONNECT = 5,
        START_SUCCESSFULL = 6
    }
}
