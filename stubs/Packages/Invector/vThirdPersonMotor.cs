// Stand-in for Invector's vThirdPersonMotor (package not available here): plain kinematic movement, no physics.
using UnityEngine;

public class vThirdPersonMotor : MonoBehaviour
{
    public float slopeLimit = 75f;
    public bool lockMovement;
    public bool lockRotation;
    public bool stopMove;
    public bool isJumping;
    public bool isSprinting;
    public Vector3 input;
    public Vector3 inputSmooth;
    public Vector3 moveDirection;

    [SerializeField] protected float moveSpeed = 4f;
    [SerializeField] protected float sprintSpeed = 6f;
    [SerializeField] protected float jumpTimer = 0.3f;

    protected float jumpCounter;
    private Animator _animator;

    public bool isGrounded { get; set; } = true;

    public Animator animator
    {
        get
        {
            if (_animator == null)
            {
                _animator = GetComponent<Animator>();
                if (_animator == null)
                {
                    _animator = gameObject.AddComponent<Animator>();
                }
            }
            return _animator;
        }
    }

    /// <summary>
    /// Only marks the character grounded; Invector's Init also sets up the animator, rigidbody and
    /// capsule collider.
    /// </summary>
    public virtual void Init()
    {
        isGrounded = true;
    }

    public virtual void UpdateMotor()
    {
        if (isJumping)
        {
            jumpCounter -= Time.deltaTime;
            if (jumpCounter <= 0f)
            {
                isJumping = false;
            }
        }
    }

    public virtual float GroundAngle()
    {
        // Always 0 here, unlike Invector's motor, which measures the slope under the character.
        return 0f;
    }

    protected void MoveCharacter(Vector3 direction)
    {
        direction.y = 0f;
        if (direction.magnitude > 1f)
        {
            direction = direction.normalized;
        }
        float speed = stopMove ? 0f : isSprinting ? sprintSpeed : moveSpeed;
        transform.position += direction * (speed * Time.deltaTime);
    }
}
