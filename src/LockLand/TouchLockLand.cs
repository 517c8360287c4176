/*
 * Sits on a player object and handles bumping into locked land. On a collision with a
 * "LockLand"-tagged object, only for the local player and only while not busy, it finds the Land
 * in the object's parents and reads gold and level from Config. If the player meets both needs, it
 * opens a confirm popup showing the cost and wired to RqUnlockLand; otherwise it shows a notice
 * about the missing level or gold. Leaving the collision hides both popups. RqUnlockLand sets the
 * busy flag, registers with LockLandControl and sends API.UnlockLand, and LockLandControl clears
 * the flag later through SetBusy.
 */
using UnityEngine;

namespace LockLand
{
    public class TouchLockLand : MonoBehaviour
    {
        private WorldPlayer player;
        LockLandControl lockLandControl;
        Land land;
        int curGold;
        int curlevel;
        /// <summary>
        /// While true, OnCollisionEnter ignores all collisions, from the unlock request until
        /// SetBusy(false).
        /// </summary>
        bool isBusy;
        // Start is called before the first frame update
        void Start()
        {
            lockLandControl = FindObjectOfType<LockLandControl>();
            if (player == null)
            {
                player = GetComponent<WorldPlayer>();
            }
        }
        private void OnCollisionEnter(Collision collision)
        {
            if(isBusy) return;
            // Only the instance where IsMine is true reacts, so other players' collisions open no
            // popups.
            if(player != null && player.IsMine)
            {
                if (collision.gameObject.CompareTag("LockLand"))
                {
                    Debug.Log("HELLO");
                    land = null;
                    // GetComponentInParent lets the tagged collider sit on a child of the Land.
                    land = collision.gameObject.GetComponentInParent<Land>();
                    if (land != null)
                    {
                        if (lockLandControl)
                        {
                            string msg = string.Empty;
                            // NOT_KNOWN, returned when there is no user info, matches no case, so
                            // nothing is shown.
                            switch (CheckUnlockCondition())
                            {
                                case checkUnlock.OK:
                                    // Passing true includes inactive objects, which is needed
                                    // because the popup is hidden until here.
                                    ConfirmHandle confirmHandle = FindObjectOfType<ConfirmHandle>(true);
                                    if(confirmHandle != null)
                                    {
                                        confirmHandle.gameObject.SetActive(true);
                                        confirmHandle.SetContent(land.GoldToUnlock);
                                        confirmHandle.SetHandle(RqUnlockLand);
                                    }
                                    break;
                                case checkUnlock.NOT_ENOUGH_LEVEL:
                                    msg = "VÙNG ĐẤT BỊ KHÓA, BẠN CẦN ĐẠT CẤP " + land.LevelToUnlock.ToString();
                                    Notify(msg);
                                    break;
                                case checkUnlock.NOT_ENOUGH_GOLD:
                                    msg = "VÙNG ĐẤT BỊ KHÓA, CẦN " + land.GoldToUnlock.ToString() + " VÀNG";
                                    Notify(msg);
                                    break;
                            }
                        }
                    }
                }
            }
        }
        private void OnCollisionExit(Collision collision)
        {
            if (player != null && player.IsMine)
            {
                if (collision.gameObject.CompareTag("LockLand"))
                {
                    NotifyHandle notify = FindObjectOfType<NotifyHandle>();
                    if(notify != null)
                    {
                        notify.gameObject.SetActive(false);
                    }

                    ConfirmHandle confirmHandle = FindObjectOfType<ConfirmHandle>();
                    if (confirmHandle != null)
                    {
                        confirmHandle.gameObject.SetActive(false);
                    }
                }
            }
        }
        /// <summary>
        /// Level is checked before gold, and equal values pass. Example: level 3 of 5 needed and
        /// gold 100 of 200 gives NOT_ENOUGH_LEVEL.
        /// </summary>
        private checkUnlock CheckUnlockCondition()
        {
            if (land != null && UpdateGoldAndLevel())
            {

                if (curlevel < land.LevelToUnlock)
                {
                    return checkUnlock.NOT_ENOUGH_LEVEL;
                }
                if (curGold < land.GoldToUnlock)
                {
                    return checkUnlock.NOT_ENOUGH_GOLD;
                }
                else
                {
                    return checkUnlock.OK;
                }
            }
            return checkUnlock.NOT_KNOWN;
        }

        /// <summary>
        /// Rq to unlock LAND BY INDEX
        /// </summary>

        public void RqUnlockLand()
        {
            isBusy = true;
            // Uses the land stored by the last collision, so the target is whatever was touched
            // before confirming.
            lockLandControl.SetTouchLockLand(this, land.LandIndex);
            API.UnlockLand(land.LandName);
        }
        //set isBusy false if server responds error
        public void SetBusy(bool val)
        {
            isBusy = val;
        }

        public bool UpdateGoldAndLevel()
        {
            // Without user info it returns false, and CheckUnlockCondition then gives NOT_KNOWN.
            if (Config.Instance.UserInfo == null) return false;
            curGold = Config.Instance.Gold;
            curlevel = Config.Instance.UserInfo.level;
            return true;
        }

        private void Notify(string msg)
        {
            NotifyHandle notify = FindObjectOfType<NotifyHandle>(true);
            if (notify != null)
            {
                notify.gameObject.SetActive(true);
                notify.SetContent(msg);
            }
        }
    }
}
