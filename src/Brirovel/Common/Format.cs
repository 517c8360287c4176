/*
 * Formats integers with dots grouping thousands: 1234567 becomes "1.234.567" and -1500 becomes
 * "-1.500".
 */
using System.Globalization;

namespace Brirovel.Common
{
    public static class Format
    {
        public static string FormatNumber(int value)
        {
            return value.ToString("#,0", CultureInfo.InvariantCulture).Replace(",", ".");
        }
    }
}
