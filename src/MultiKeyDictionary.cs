/*
 * Keeps a two-level table in which each first key maps to an inner dictionary keyed by a second
 * key, and reading a missing row through the indexer adds an empty one.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!ContainsKey(key))
            {
                Add(key, new Dictionary<T2, T3>());
            }

            base.TryGetValue(key, out var row);
            return row;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        base.TryGetValue(key1, out var row);
        // A missing first key leaves row null, so the answer is false and, unlike the indexer, no
        // row is added.
        if (row == null)
        {
            return false;
        }

        return row.ContainsKey(key2);
    }
}
