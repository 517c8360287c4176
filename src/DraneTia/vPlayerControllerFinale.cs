using DraneTia;
using Invector;
using Invector.vCharacterController;
using Invector.vMelee;
using UnityEngine;

namespace DraneTia
{
    /// <summary>
    /// This script is a example how to create your own MonoBehaviour to control the ThirdPersonController
    /// You can create your own scripts from here :)
    /// </summary>
    public class vPlayerControllerFinale : vThirdPersonController
    {
        public override void ControlAnimatorRootMotion()
        {
            base.ControlAnimatorRootMotion();
        }

        public override void ControlLocomotionType()
        {
            base.ControlLocomotionType();
        }

        public override void ControlRotationType()
        {
            base.ControlRotationType();
        }

        public override void UpdateMoveDirection(Quaternion rotationTarget)
        {
            base.UpdateMoveDirection(rotationTarget);
        }

        public override void Sprint(bool value)
        {
            base.Sprint(value);
        }

        public override void Strafe()
        {
            base.Strafe();
        }

        public override void Jump()
        {
            base.Jump();
        }

        public void ClearMotion()
        {
            inputSmooth = Vector3.zero;
            input = Vector3.zero;
            moveDirection = Vector3.zero;
        }
    }
}
