/*
 * Picks one balloon (0) or many balloons (1) for math battle.
 */
using UnityEngine;

public enum MathBattleGameOption
{
    ONEBALLOON = 0, MULTIBALLOON = 1
}
