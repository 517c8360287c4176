/*
 * Describes how a compared index changed, or that comparing was not possible.
 */
using UnityEngine;

public enum DifferentIndexType
{
    INCREASE, REDUCE, NOT_CHANGE, CAN_NOT_COMPARE
}
