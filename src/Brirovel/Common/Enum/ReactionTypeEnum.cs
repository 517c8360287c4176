/*
 * Defines reaction kinds; LIKE, with value 0, is its only member.
 */
namespace Brirovel.Common.Enum
{
    public enum ReactionTypeEnum
    {
        LIKE = 0
    }
}
