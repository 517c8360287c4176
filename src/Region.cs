/*
 * Names the areas a user can be in, from the main menu to typing results.
 */
using UnityEngine;

public enum Region
{
    MAIN_MENU,
    WORLD,
    JOIN_OR_INVITE,
    WAITING_ROOM,
    TYPING_GAME,
    TYPING_RESULT
}
