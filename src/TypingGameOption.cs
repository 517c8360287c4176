/*
 * Picks one balloon (0) or many balloons (1) for typing games.
 */
using UnityEngine;

public enum TypingGameOption
{
    ONEBALLOON = 0, MULTIBALLOON = 1
}
