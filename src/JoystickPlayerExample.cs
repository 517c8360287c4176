/*
 * Each physics step pushes the rigidbody along world forward and right by the joystick axes. The
 * push is a velocity change scaled by speed and the fixed time step.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickPlayerExample : MonoBehaviour
{
    public float speed;
    public VariableJoystick variableJoystick;
    public Rigidbody rb;
    
    public void FixedUpdate()
    {
        Vector3 direction = Vector3.forward * variableJoystick.Vertical + Vector3.right * variableJoystick.Horizontal;
        rb.AddForce(direction * speed*Time.fixedDeltaTime, ForceMode.VelocityChange);
    }
}
