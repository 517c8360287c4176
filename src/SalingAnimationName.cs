/*
 * Numbers sailing animations 0 to 3, from chair sitting to flag waving.
 */
using UnityEngine;
public enum SalingAnimationName
{
    CHAIR_SITTING = 0, SAILING = 1, BOAT_SITTING = 2, FLAG_WAVING = 3
}
