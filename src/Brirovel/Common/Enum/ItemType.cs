/*
 * Slot values start at 2, leaving 1 unnamed, and sit one above BodyPositionEnum's numbers.
 */
namespace Brirovel.Common.Enum
{
    public enum ItemType
    {
        NONE = 0,
        HEAD = 2,
        UPPER_BODY = 3,
        LOWER_BODY = 4,
        FOOT = 5,
        TICKET = 6
    }
}
