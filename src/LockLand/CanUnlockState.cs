/*
 * Three unlock states with fixed values: UN_KNOWN 0, CAN_UNLOCK 1 and NOT_CAN_UNLOCK 2.
 */
namespace LockLand
{
    public enum CanUnlockState
    {
        UN_KNOWN = 0,
        CAN_UNLOCK = 1,
        NOT_CAN_UNLOCK = 2
    }
}
