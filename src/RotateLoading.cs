/*
 * Spins a loading icon in discrete steps, adding a fixed angle around z each time the set interval
 * has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateLoading : MonoBehaviour
{
    private float _startTime;
    public RectTransform _mainIcon;

    public float _timeStep;

    public float _oneStepAngle;
    void Start()
    {
        _startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {

        // For example, with _timeStep 0.1 and _oneStepAngle -30, the icon turns at most once per
        // frame. When frames are slower than 0.1 s, it turns fewer than ten times a second.
        if (Time.time - _startTime >= _timeStep)
        {
            Vector3 _object_rot = _mainIcon.localEulerAngles;

            _object_rot.z += _oneStepAngle;

            _mainIcon.localEulerAngles = _object_rot;

            // The timer restarts from the current time rather than adding the step, so leftover
            // time past the interval is dropped.
            _startTime = Time.time;
        }
    }
}
