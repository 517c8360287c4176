/*
 * Has a single member, SAILING, which is zero and so is the default.
 */
namespace Brirovel.Room
{
    public enum DraneTiaType
    {
        SAILING = 0
    }
}
