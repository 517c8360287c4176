/*
 * Lets the player spin a character model around its vertical axis by dragging with the left mouse
 * button. A drag starts only when the press lands on this object's own collider, and each frame
 * the horizontal mouse movement since the previous frame becomes a yaw step.
 */
using UnityEngine;

public class LoginRotateCharacter : MonoBehaviour
{
    private float _sensitivity;
    private Vector3 _mouseReference;
    private Vector3 _mouseOffset;
    private Vector3 _rotation;
    private bool _isRotating;

    private RaycastHit _hit;
    
    private void OnEnable()
    {
        // Each enable resets the model to face 180 degrees on Y.
        transform.eulerAngles = new Vector3(0f, 180f, 0f);
    }

    // Use this for initialization
    void Start()
    {
        _sensitivity = 0.4f;
        _rotation = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && IsCharacter())
        {
            _isRotating = true;
            _mouseReference = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            _isRotating = false;
        }


        // With sensitivity 0.4, a 10-pixel drag to the right turns the model by -4 degrees. The
        // reference is updated every frame, so only new movement counts.
        if (_isRotating)
        {
            // offset
            _mouseOffset = (Input.mousePosition - _mouseReference);

            // apply rotation
            _rotation.y = -(_mouseOffset.x) * _sensitivity;

            // rotate
            transform.eulerAngles += _rotation;

            // store mouse
            _mouseReference = Input.mousePosition;
        }
    }

    public bool IsCharacter()
    {
        // Only the first collider hit by a ray from Camera.main counts, so any collider in front
        // of the model blocks the drag.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out _hit))
        {
            if (_hit.collider.gameObject == gameObject)
                return true;
            else
                return false;
        }
        else
            return false;
    }

    private void OnDisable()
    {
        // Cleared so that re-enabling does not resume rotating without a new press.
        _isRotating = false;
    }
}
