// Stand-in for Invector's vThirdPersonController with this game's additions (package not available here).
using System;
using UnityEngine;

public class vThirdPersonController : vThirdPersonAnimator
{
    public bool IsSelfControl { get; set; }

    public string DisplayName { get; set; }

    public Transform CameraMain { get; set; }

    public virtual void ControlAnimatorRootMotion()
    {
    }

    public virtual void ControlLocomotionType()
    {
        if (!lockMovement)
        {
            MoveCharacter(moveDirection);
        }
    }

    // Turns the character to face its move direction; the camera keeps its own world rotation.
    public virtual void ControlRotationType()
    {
        if (lockRotation || moveDirection.sqrMagnitude < 0.0001f)
        {
            return;
        }
        Quaternion cameraRotation = CameraMain != null ? CameraMain.rotation : Quaternion.identity;
        transform.rotation = Quaternion.Euler(0f, MathF.Atan2(moveDirection.x, moveDirection.z) * 57.29578f, 0f);
        if (CameraMain != null)
        {
            CameraMain.rotation = cameraRotation;
        }
    }

    // input.x goes along the rotation's flattened right axis, input.z along its flattened forward axis.
    public virtual void UpdateMoveDirection(Quaternion rotationTarget)
    {
        inputSmooth = input;
        if (input.magnitude <= 0.01f)
        {
            moveDirection = Vector3.zero;
            return;
        }
        Quaternion q = rotationTarget;
        Vector3 right = new Vector3(1f - 2f * (q.y * q.y + q.z * q.z), 0f, 2f * (q.x * q.z - q.w * q.y)).normalized;
        Vector3 forward = new Vector3(-right.z, 0f, right.x);
        moveDirection = inputSmooth.x * right + inputSmooth.z * forward;
    }

    public void ResetSpeed()
    {
        input = Vector3.zero;
        inputSmooth = Vector3.zero;
        moveDirection = Vector3.zero;
    }

    public virtual void Sprint(bool value)
    {
        isSprinting = value && isGrounded && input.sqrMagnitude > 0.1f;
    }

    public virtual void Strafe()
    {
    }

    public virtual void Jump()
    {
        jumpCounter = jumpTimer;
        isJumping = true;
    }
}
