/*
 * Declares a concrete dictionary from Unity objects to colors, marked serializable for saving.
 */
using UnityEngine;

[System.Serializable]
public class ObjectColorDictionary : SerializableDictionary<Object,Color> { };
