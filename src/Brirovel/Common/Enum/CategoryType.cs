/*
 * Item categories with fixed values 0 to 4; Clothes, at zero, is the default.
 */
namespace Brirovel.Common.Enum
{
    public enum CategoryType
    {
        Clothes = 0,
        Character = 1,
        Balloon = 2,
        Other = 3,
        BodyPart = 4
    }
}
