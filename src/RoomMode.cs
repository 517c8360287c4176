/*
 * Names room modes with fixed values: none 0, normal 1, ticket 2.
 */
using UnityEngine;

public enum RoomMode
{
    NONE = 0, NORMAL = 1, TICKET = 2
}
