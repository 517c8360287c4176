/*
 * Body slots numbered 0 to 4; ItemType numbers the same slots one higher.
 */
namespace Brirovel.Common.Enum
{
    public enum BodyPositionEnum
    {
        NONE = 0,
        HEAD = 1,
        UPPER_BODY = 2,
        LOWER_BODY = 3,
        FOOT = 4
    }
}
