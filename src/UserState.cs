/// <summary>
/// Lists user states; NONE, LOGIN and LOGOUT take 0 to 2, USER_ONLINE is pinned at 5, and the rest
/// run 6 to 11.
/// </summary>
public enum UserState
{
    NONE,
    LOGIN,
    LOGOUT,
    USER_ONLINE = 5,
    USER_DISCONNECT,
    IN_COMMON_REGIONS,
    IN_ROOM,
    IN_TEAM,
    IN_GAME_REGIONS,
    USER_OFFLINE
}
