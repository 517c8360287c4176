/*
 * VN is zero, so it is the default; EN is one.
 */
namespace Brirovel.Room
{
    public enum LanguageType
    {
        VN = 0,
        EN = 1
    }
}
