/*
 * Unity property attribute tagging a serialized field with a condition name and value.
 */
using UnityEngine;

public class ShowIfAttribute : PropertyAttribute
{
    public string Condition;
    public object Value;

    public ShowIfAttribute(string condition, object value) { }
}
