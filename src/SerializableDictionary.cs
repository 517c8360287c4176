using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
#pragma warning disable 659 // override object.GetHashCode

public abstract class SerializableDictionaryBase
{
    // Disable "is not CLS-compliant" warning. All serializable classes
    // should not be referenced outside the actual assembly.
    #pragma warning disable 3003
    public abstract class Storage {}
    #pragma warning restore 3003

    protected class Dictionary<K, V> : System.Collections.Generic.Dictionary<K, V>
    {
        public Dictionary() { }
        public Dictionary(IDictionary<K, V> dict) : base(dict) { }
        public Dictionary(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}

public static class SerializableDictionary
{
    // Must be a separate class so that Storages<T[]> doesn't overload Storages<T>,
    // because there is no apparent way to restrict the type parameter to non-array.
    
    // Use as a base for custom storage types.
    // (can't use typedef since it doesn't support type param)
    // [Serializable] attribute is required.
    // Need to derive storage class as well because Unity does not serialize properly otherwise.
    
    // Disable "is not CLS-compliant" warning. All serializable classes
    // should not be referenced outside the actual assembly.
    #pragma warning disable 3002
    public class Storage<T> : SerializableDictionaryBase.Storage { public T data; }
    #pragma warning restore 3002
}

public class SerializableDictionary<TKey, TValue> : SerializableDictionaryBase<TKey, TValue, TValue>
{
    public SerializableDictionary() {}
    public SerializableDictionary(IDictionary<TKey, TValue> dict) : base(dict) {}
    protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context) {}

    protected override TValue GetValue(TValue[] storage, int i) { return storage[i]; }
    protected override void SetValue(TValue[] storage, int i, TValue value) { storage[i] = value; }
}

public class SerializableDictionary<TKey, TValue, TValueStorage> : SerializableDictionaryBase<TKey, TValue, TValueStorage>
    #if UNITY_EDITOR && !SERIALIZABLE_DICTIONARY_DISABLE_RESERIALIZE_EXCEPTION
    // override IDeserializationCallback causes OnDeserialization() call after MonoBehaviour.OnAfterDeserialize()
    ,IDeserializationCallback
    #endif
    where TValueStorage : SerializableDictionary.Storage<TValue>, new()
{
    public SerializableDictionary() {}
    public SerializableDictionary(IDictionary<TKey, TValue> dict) : base(dict) {}
    protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context) {}

    protected override TValue GetValue(TValueStorage[] storage, int i) { return storage[i].data; }
    protected override void SetValue(TValueStorage[] storage, int i, TValue value) { storage[i] = new TValueStorage(); storage[i].data = value; }
}
