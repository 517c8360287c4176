// Stand-in for Invector's vThirdPersonCamera with this game's additions (package not available here).
using System;
using UnityEngine;

public class vThirdPersonCamera : MonoBehaviour
{
    public bool lockCamera;
    public float defaultDistance = 2.5f;

    [SerializeField] private float xMouseSensitivity = 3f;
    [SerializeField] private float yMouseSensitivity = 3f;
    [SerializeField] private float yMinLimit = -40f;
    [SerializeField] private float yMaxLimit = 80f;

    private Transform _target;
    private float _mouseX;
    private float _mouseY;

    public bool isAgentMove { get; set; }

    public void SetMainTarget(Transform newTarget)
    {
        _target = newTarget;
        RotateDefault();
    }

    public void Init()
    {
        // Only rotation is set here; unlike Invector's camera, this stub never moves to follow the
        // target at defaultDistance.
        transform.rotation = Quaternion.Euler(_mouseY, _mouseX, 0f);
    }

    public void RotateCamera(float x, float y)
    {
        if (lockCamera)
        {
            return;
        }
        _mouseX += x * xMouseSensitivity;
        _mouseY = Mathf.Clamp(_mouseY - y * yMouseSensitivity, yMinLimit, yMaxLimit);
        Init();
    }

    // Looks the way the target faces, level.
    public void RotateDefault()
    {
        if (_target != null)
        {
            Quaternion q = _target.rotation;
            _mouseX = MathF.Atan2(2f * (q.w * q.y + q.x * q.z), 1f - 2f * (q.x * q.x + q.y * q.y)) * 57.29578f;
        }
        _mouseY = 0f;
        Init();
    }
}
