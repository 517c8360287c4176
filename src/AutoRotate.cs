/*
 * Lets the player spin this object about its vertical axis by dragging with the left mouse button,
 * but only when the press starts on this object's own collider as seen through camShop. Update
 * starts a drag from IsCharacter's raycast and ends it on release; while dragging, each frame's
 * horizontal mouse movement becomes a yaw change. OnEnable resets the facing and OnDisable cancels
 * a drag.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{   
    [SerializeField]
    private Camera camShop;

    private float _sensitivity;
    private Vector3 _mouseReference;
    private Vector3 _mouseOffset;
    private Vector3 _rotation;
    private bool _isRotating;
    private bool _isCharacter; 
    private RaycastHit _hit;
    

    void OnEnable()
    {
        this.transform.eulerAngles = new Vector3(0, 180, 0);        
    }

    void Start()
    {
        this._sensitivity = 0.4f;
        this._rotation = Vector3.zero;
    }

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

        if (_isRotating)
        {
            _mouseOffset = (Input.mousePosition - _mouseReference);              
            _rotation.y = -(_mouseOffset.x) * this._sensitivity;      
            this.transform.eulerAngles += _rotation;
            // Re-anchoring each frame makes the offset a per-frame delta, so dragging 10 pixels
            // right turns the object by -4 degrees at the 0.4 sensitivity.
            _mouseReference = Input.mousePosition;
        }
    }

    public bool IsCharacter()
    {
        if(Physics.Raycast(camShop.ScreenPointToRay(Input.mousePosition), out _hit))
        {
            if (_hit.collider.gameObject == this.gameObject)
            {              
                return true;
            }
            return false;
        }
        return false;
    }

    private void OnDisable()
    {
        this._isRotating = false;
    }
}
