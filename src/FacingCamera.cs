/*
 * Each frame aims the object at the main camera, then keeps only the resulting X tilt, fixing Y to
 * the set angle and Z to zero.
 */
using UnityEngine;

public class FacingCamera : MonoBehaviour
{
    [SerializeField]
    private float y = 90;
    private Camera _camera;

    public float Y
    {
        get { return y; }
        set { y = value; }
    }

    void Start()
    {
        _camera = Camera.main;
    }

    void Update()
    {
        transform.LookAt(_camera.transform);
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, y, 0);
    }
}
