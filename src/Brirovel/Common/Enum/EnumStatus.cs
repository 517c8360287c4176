/*
 * Outcome codes; NONE is zero, which is what an unset value reads as.
 */
namespace Brirovel.Common.Enum
{
    public enum EnumStatus
    {
        NONE = 0,
        SUCCESS = 1,
        FAILED = 2
    }
}
