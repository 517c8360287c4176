/*
 * Extension checks that treat a null reference the same as an empty collection or string,
 * returning true for either.
 */
using System.Collections.Generic;

public static class EditorUtils
{
    public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
    {
        return collection == null || collection.Count == 0;
    }

    public static bool IsNullOrEmpty(this string value)
    {
        return string.IsNullOrEmpty(value);
    }
}
