/*
 * Declares an empty abstract Storage base and a protected HashSet subclass that exposes its
 * default and serialization constructors to derived types.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
#pragma warning disable 659 // override object.GetHashCode

public abstract class SerializableHashSetBase
{
    // Disable "is not CLS-compliant" warning. All serializable classes
    // should not be referenced outside the actual assembly.
    #pragma warning disable 3003
    public abstract class Storage {}
    #pragma warning restore 3003

    protected class HashSet<V> : System.Collections.Generic.HashSet<V>
    {
        public HashSet() { }
        /// <summary>
        /// Forwards the SerializationInfo to the base set, which lets the set be rebuilt when it is
        /// deserialized.
        /// </summary>
        public HashSet(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
