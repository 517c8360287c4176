/*
 * Enum with no members declared, so only its unnamed zero value exists.
 */
namespace Brirovel.Common.Constants
{
    public enum EnumTypeNPCErrorMessage
    {
    }
}
