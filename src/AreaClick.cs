/*
 * Names where a click landed, with fixed values from 0 to 3.
 */
using UnityEngine;

public enum AreaClick
{
    UI = 0,
    MiniMap = 1,
    Slider = 2,
    Background = 3,
}
