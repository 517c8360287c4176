/*
 * Drives an Animator through two parameters: the IsCanUnlock bool, switched on or off, and the
 * IsUnlock trigger.
 */
using UnityEngine;

namespace LockLand
{
    public class UnlockAnimationControl : MonoBehaviour
    {
        private const string IS_CAN_UNLOCK = "IsCanUnlock";
        private const string IS_UNLOCK = "IsUnlock";

        [SerializeField] private Animator animator;

        public void TriggerIsCanUnlock()
        {
            animator.SetBool(IS_CAN_UNLOCK, true);
        }

        public void TriggerIsNotCanUnlock()
        {
            animator.SetBool(IS_CAN_UNLOCK, false);
        }

        public void TriggerIsUnlock()
        {
            // The can-unlock bool is cleared before the trigger fires, so it already reads false
            // while the unlock trigger is set.
            animator.SetBool(IS_CAN_UNLOCK, false);
            animator.SetTrigger(IS_UNLOCK);
        }
    }
}
