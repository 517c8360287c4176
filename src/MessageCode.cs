/*
 * Lists room and team message codes, with NONE first as the default.
 */
using UnityEngine;
public enum MessageCode { 
NONE,
    FULL_ROOM, // Phòng đầy
    WRONG_PASSWORD,
    FULL_TEAM,
    ROOM_NOT_OPEN,
    USER_ALREADY_IN_OTHER_TEAM
}
