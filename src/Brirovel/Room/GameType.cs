/*
 * None is zero, and the three games use the values 1 to 3.
 */
namespace Brirovel.Room
{
    public enum GameType
    {
        None = 0,
        TypingGame = 1,
        MathBattleGame = 2,
        SailingGame = 3
    }
}
