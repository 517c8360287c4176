/*
 * Declares a concrete serializable hash set of strings that Unity can save.
 */
using UnityEngine;

[System.Serializable]
public class StringHashSet : SerializableHashSet<string> {};
