// Stand-in for the SerializableDictionary asset's SerializableHashSet<T> (asset not available here).
using System;
using System.Collections.Generic;

[Serializable]
public abstract class SerializableHashSet<T> : HashSet<T>
{
}
