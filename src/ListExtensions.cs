/*
 * Splits a list into consecutive slices of sliceSize items; 12 items with size 5 give slices of 5,
 * 5 and 2, and an empty list gives no slices.
 */
using System.Collections.Generic;
using System.Linq;

public static class ListExtensions
{
    public static List<List<T>> ChunkBy<T>(this List<T> items, int sliceSize = 30)
    {
        var _result = new List<List<T>>();
        for (int i = 0; i < items.Count; i += sliceSize)
        {
            _result.Add(items.GetRange(i, System.Math.Min(sliceSize, items.Count - i)));
        }
        return _result;
    }
}
