/*
 * Declares a serializable dictionary from rotations to a small class holding an int and a string.
 */
using UnityEngine;

[System.Serializable]
public class MyClass
{
    public int i;
    public string str;
}

[System.Serializable]
public class QuaternionMyClassDictionary : SerializableDictionary<Quaternion, MyClass> { }
