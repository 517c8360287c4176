/*
 * Declares a marker attribute that is allowed only on methods and carries no data of its own.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class EditorButtonAttribute : PropertyAttribute { }
