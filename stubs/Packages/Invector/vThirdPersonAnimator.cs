// Stand-in for Invector's vThirdPersonAnimator (package not available here); animation is not simulated.
public class vThirdPersonAnimator : vThirdPersonMotor
{
    public virtual void UpdateAnimator()
    {
    }
}
