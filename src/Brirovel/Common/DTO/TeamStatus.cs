/*
 * Team readiness flag; NOT_READY is zero, so it is the default value.
 */
namespace Brirovel.Common.DTO
{
    public enum TeamStatus
    {
        NOT_READY = 0,
        READY = 1
    }
}
