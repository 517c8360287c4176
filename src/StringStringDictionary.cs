/*
 * Declares a concrete string-to-string dictionary type, marked serializable so Unity can store it.
 */
using UnityEngine;

[System.Serializable]
public class StringStringDictionary : SerializableDictionary<string, string> {};
