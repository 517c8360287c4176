/*
 * Rates an access speed as low, high, or not known.
 */
using UnityEngine;

public enum AccessSpeed
{
    LOW, HIGH, UNKNOW
}
