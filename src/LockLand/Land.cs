/*
 * A lockable area of the world. Its name, index, gold cost and level needed are set from outside,
 * and UnLock hides all its lock visuals. Update polls a state each frame and, only when it
 * changes, sends can-unlock or cannot-unlock triggers to the UnlockAnimationControl of each lock
 * element. OnEffect shows an effect object and hides it again after EFFECT_TIME seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace LockLand
{
    /// <summary>
    /// Management land
    /// </summary>
    public class Land : MonoBehaviour
    {
        [SerializeField] TMP_Text txtLandName;
        [SerializeField] GameObject lockObject;
        [SerializeField] GameObject lockRange;
        [SerializeField] GameObject effect;
        [SerializeField] List<GameObject> listLock = new List<GameObject>();
        [SerializeField] string landName;
        [SerializeField] int landIndex;
        [SerializeField] int levelToUnlock;
        [SerializeField] int goldToUnlock;
        [SerializeField] CanUnlockState state = CanUnlockState.UN_KNOWN;
        /// <summary>
        /// {0} is replaced by SetText's argument, for example "3" gives "VÙNG 3".
        /// </summary>
        [SerializeField] string textDefaultFormat = "VÙNG {0}";
        /// <summary>
        /// Starts as UN_KNOWN, so the first change to CAN_UNLOCK or NOT_CAN_UNLOCK fires its
        /// trigger.
        /// </summary>
        CanUnlockState m_OldState = CanUnlockState.UN_KNOWN;
        UnlockAnimationControl m_UnlockAnimationControl;
        const float EFFECT_TIME = 20f;
        public string LandName
        {
            get => landName;
            set => landName = value;
        }

        public int LandIndex
        {
            get => landIndex;
            set => landIndex = value;
        }

        public int LevelToUnlock
        {
            get => levelToUnlock;
            set => levelToUnlock = value;
        }

        public int GoldToUnlock
        {
            get => goldToUnlock;
            set => goldToUnlock = value;
        }

        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            state = CheckState();
            // Triggers fire only on a change, so a steady state sends each trigger once instead of
            // every frame.
            if (state != m_OldState)
            {
                switch (state)
                {
                    case CanUnlockState.CAN_UNLOCK:
                        OnAnimCanUnlock();
                        break;
                    case CanUnlockState.NOT_CAN_UNLOCK:
                        OffAnimCanUnlock();
                        break;
                    case CanUnlockState.UN_KNOWN:
                    default:
                        break;
                }
                // Recorded for every state, UN_KNOWN included, so going back to UN_KNOWN and out
                // again fires the trigger again.
                m_OldState = state;
            }
        }
        /// <summary>
        /// Affter unlock Land, remove all component of Lock;
        /// </summary>
        public void UnLock()
        {
            // lockRange must carry a MeshRenderer and a BoxCollider; turning off the collider ends
            // its physical collisions.
            lockRange.GetComponent<MeshRenderer>().enabled = false;
            lockRange.GetComponent<BoxCollider>().enabled = false;
            lockObject.SetActive(false);
            txtLandName.gameObject.SetActive(false);
            foreach (var lockElement in listLock)
            {
                if (lockElement != null)
                {
                    lockElement.gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Set the displayed text of the land
        /// </summary>
        public void SetText(string index)
        {
            if(txtLandName != null)
            {
                txtLandName.text = string.Format(textDefaultFormat, index);
            }
        }


        private CanUnlockState CheckState()
        {
            return CanUnlockState.UN_KNOWN;
        }

        private void OnAnimCanUnlock()
        {
            foreach (var lockElement in listLock)
            {
                if(lockElement != null)
                {
                    // The field is overwritten for each element, so after the loop it holds only
                    // the last one found.
                    m_UnlockAnimationControl = lockElement.GetComponentInChildren<UnlockAnimationControl>();
                    m_UnlockAnimationControl?.TriggerIsCanUnlock();
                }
            }
        }

        private void OffAnimCanUnlock()
        {
            foreach (var lockElement in listLock)
            {
                if (lockElement != null)
                {
                    m_UnlockAnimationControl = lockElement.GetComponentInChildren<UnlockAnimationControl>();
                    m_UnlockAnimationControl?.TriggerIsNotCanUnlock();
                }
            }
        }

        /// <summary>
        /// Called by LockLandControl.PlayUnlockAnimation before the delayed UnLock.
        /// </summary>
        public void OnAnimUnlocking()
        {
            foreach (var lockElement in listLock)
            {
                if (lockElement != null)
                {
                    lockElement.GetComponentInChildren<UnlockAnimationControl>()?.TriggerIsUnlock();
                }
            }
        }

        public void OnEffect()
        {
            effect?.SetActive(true);
            // Invoke calls OffEffect by its name string, so renaming that method silently stops
            // the effect from hiding.
            Invoke("OffEffect", EFFECT_TIME);
        }

        public void OffEffect()
        {
            effect?.SetActive(false);
        }
    }
}
