/// <summary>
/// Lists answers to an invite, from FREE and OFFLINE to ACCEPT and NONE.
/// </summary>
public enum ResponseInvite
{
  FREE,
    OFFLINE,
    IN_SAME_ROOM,
    IN_ANOTHER_ROOM,
    ACCEPT,
    NONE
}
