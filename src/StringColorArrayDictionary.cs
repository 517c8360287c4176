/*
 * Wraps Color arrays in a storage subclass so that the string-keyed dictionary can serialize them.
 */
using UnityEngine;

[System.Serializable]
public class ColorArrayStorage : SerializableDictionary.Storage<Color[]> { }

[System.Serializable]
public class StringColorArrayDictionary : SerializableDictionary<string,Color[],ColorArrayStorage> { }
