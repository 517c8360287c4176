/*
 * Names dialog kinds, with NONE first, so an unset value means none.
 */
using UnityEngine;
[System.Serializable]
public enum DialogType
{
    NONE,
    LIBRARY,
    RANKING,
    TYPING_OFFLINE,
    TYPING_ONLINE,
    MATH,
}
