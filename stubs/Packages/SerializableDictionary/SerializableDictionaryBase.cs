// Stand-in for the SerializableDictionary asset's SerializableDictionaryBase<TKey, TValue, TValueStorage> (asset not available here).
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// Unlike the asset's class, no serialized key and value arrays are kept.
/// </summary>
[Serializable]
public abstract class SerializableDictionaryBase<TKey, TValue, TValueStorage> : Dictionary<TKey, TValue>
{
    protected SerializableDictionaryBase()
    {
    }

    protected SerializableDictionaryBase(IDictionary<TKey, TValue> dict) : base(dict)
    {
    }

#pragma warning disable SYSLIB0051
    protected SerializableDictionaryBase(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
#pragma warning restore SYSLIB0051

    protected abstract TValue GetValue(TValueStorage[] storage, int i);

    protected abstract void SetValue(TValueStorage[] storage, int i, TValue value);
}
