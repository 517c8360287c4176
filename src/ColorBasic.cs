/*
 * Names basic colors, with UN_KNOW first, so the default value is UN_KNOW.
 */
using UnityEngine;

public enum ColorBasic
{
    UN_KNOW,
    YELLOW,
    WHITE,
    BLUE,
    WEAK_BLUE,
}
