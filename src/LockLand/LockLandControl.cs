/*
 * A singleton holding the scene's Land objects, indexed by land index. Start sets the unlock delay
 * to 3 seconds plus the animation clip length and requests land status. HandleUnlockLands unlocks
 * each accessible land and fills the others with name, index, cost and level. For an unlock,
 * TouchLockLand registers itself and the target index, PlayUnlockAnimation starts the animation,
 * and after the delay UnlockLand unlocks the land, plays its effect and clears the toucher's busy
 * flag.
 */
using DraneTia.APIDataType;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace LockLand
{
    /// <summary>
    /// using for control land lock/unlock
    /// </summary>
    public class LockLandControl : Singleton<LockLandControl>
    {
        public delegate void Handle(UnityWebRequest webDataResult);
        [SerializeField] List<Land> lockLands = new List<Land>();
        UnlockAnimationControl unlockAnimation;
        [SerializeField] AnimationClip animationClip;
        const float tranStateTime = 3f;
        float delayTime;
        /// <summary>
        /// Used directly as an index into lockLands, so the list order must match landIndex; an
        /// index out of range throws.
        /// </summary>
        int targetLandindex;
        TouchLockLand touchLockLand;
        // Start is called before the first frame update
        void Start()
        {
            // Example: a 2-second clip gives a 5-second delay before the land unlocks.
            delayTime = tranStateTime + animationClip.length;
            API.GetLockLandStatus();
        }
        public void SetTouchLockLand(TouchLockLand m_touchLockLand, int landIndex)
        {
            touchLockLand = m_touchLockLand;
            targetLandindex = landIndex;
        }
        public void SetTouchLockLandBusy()
        {
            // Passes false, clearing the busy flag of the last registered TouchLockLand so it
            // reacts to collisions again.
            touchLockLand.SetBusy(false);
        }
        public void PlayUnlockAnimation()
        {
            if(lockLands[targetLandindex] == null)
            {
                return;
            }
            lockLands[targetLandindex].OnAnimUnlocking();
            Invoke("UnlockLand", delayTime);
        }

        public void HandleUnlockLands(List<LandInfor> landInfors)
        {
            // An empty status list changes nothing.
            if(landInfors.Count == 0) return;
            foreach (var landInfor in landInfors)
            {
                if (landInfor.canAccess)
                {
                    lockLands[landInfor.landIndex].UnLock();
                }
                else
                {
                    lockLands[landInfor.landIndex].SetText(landInfor.landIndex.ToString());
                    lockLands[landInfor.landIndex].LandName = landInfor.id;
                    lockLands[landInfor.landIndex].LandIndex = landInfor.landIndex;
                    lockLands[landInfor.landIndex].GoldToUnlock= landInfor.goldToUnlock;
                    lockLands[landInfor.landIndex].LevelToUnlock= landInfor.levelToUnlock;
                }
            }
        }
        private void UnlockLand()
        {
            lockLands[targetLandindex].UnLock();
            lockLands[targetLandindex].OnEffect();
            touchLockLand?.SetBusy(false);

        }

    }
}
