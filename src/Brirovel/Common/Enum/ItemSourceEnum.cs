/*
 * Item origin codes; SHOP is zero and so is the default value.
 */
namespace Brirovel.Common.Enum
{
    public enum ItemSourceEnum
    {
        SHOP = 0,
        QUEST = 1
    }
}
