/*
 * Unlock check results with fixed values: NOT_KNOWN 0, OK 1, NOT_ENOUGH_LEVEL 2 and
 * NOT_ENOUGH_GOLD 3.
 */
namespace LockLand
{
    public enum checkUnlock
    {
        NOT_KNOWN = 0,
        OK = 1,
        NOT_ENOUGH_LEVEL = 2,
        NOT_ENOUGH_GOLD = 3
    }
}
