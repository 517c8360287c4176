/*
 * Marks the menu as collapsed or expanded, with Collapse as the default.
 */
using UnityEngine;

public enum MenuMode
{
    Collapse, Expand
}
