/*
 * Holds jump, strafe and sprint keys, defaulting to Space, Tab and LeftShift.
 */
using UnityEngine;

public class MobileInput : MonoBehaviour
{
    public KeyCode jumpInput = KeyCode.Space;
    public KeyCode strafeInput = KeyCode.Tab;
    public KeyCode sprintInput = KeyCode.LeftShift;
}
