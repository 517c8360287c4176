/*
 * Adds a string extension that shortens text to a set number of characters and adds an ellipsis.
 */
using UnityEngine;

namespace Shop
{


    internal static class StringUtils
    {
        public static string Truncate(this string value, int maxChars)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            return value.Length <= maxChars ? value : value.Substring(0, maxChars) + "...";
        }
    }
}
