/*
 * Lists menu states, pinning Play at 0 and numbering the rest onward.
 */
using Cysharp.Threading.Tasks;

public enum MenuState
{
    Play = 0, Pause, Over, ChooseLevel, Menu
}
