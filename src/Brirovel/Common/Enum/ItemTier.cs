/*
 * Only the values 3 and 4 are named, so the default zero has no member.
 */
namespace Brirovel.Common.Enum
{
    public enum ItemTier
    {
        LEGENDARY = 3,
        MYTHICAL = 4
    }
}
