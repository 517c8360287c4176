/*
 * Switches the room's game type to sailing when a collider enters or stays in this trigger, and
 * back to none when the local player's collider leaves. IsInGameRegion tracks whether the local
 * player is inside. Enter, Stay and Exit each look up WorldPlayer on the touching collider and
 * share the photonView and isMine fields.
 */
using Brirovel.Room;
using UnityEngine;

namespace DraneTia
{
    public class LoadSailingGame : MonoBehaviour
    {

        [SerializeField] GameObject isMine;
        WorldPlayer photonView;

        public bool IsInGameRegion;
        bool _isFirstCollision;

        public void SetInGameRegion(bool _InGameRegion)
        {
            IsInGameRegion = _InGameRegion;
        }

        public bool GetInGameRegion()
        {
            return IsInGameRegion;
        }

        void OnTriggerEnter(Collider other)
        {
            photonView = other.GetComponent<WorldPlayer>();

            if (photonView != null && photonView.IsMine && !_isFirstCollision)
            {
                IsInGameRegion = true;
                isMine = other.gameObject;
            }
            // Runs for every collider, not only the local player's, so any object entering sets
            // the sailing game type.
            Singleton<RoomData>.Instance.GameType = GameType.SailingGame;
        }

        void OnTriggerExit(Collider other)
        {
            photonView = other.gameObject.GetComponent<WorldPlayer>();
            if (photonView != null && photonView.IsMine)
            {
                IsInGameRegion = false;
                isMine = other.gameObject;
                // Only the local player's exit resets the game type; other colliders leaving
                // change nothing.
                Singleton<RoomData>.Instance.GameType = GameType.None;
            }


        }

        void OnTriggerStay(Collider other)
        {
            photonView = other.gameObject.GetComponent<WorldPlayer>();
            if (photonView != null && photonView.IsMine)
            {

                // Covers a player already inside before any enter event recorded them: it stores
                // their object and marks them in the region.
                if (isMine == null)
                {
                    IsInGameRegion = false;
                    isMine = other.gameObject;
                    if (!IsInGameRegion)
                    {
                        IsInGameRegion = true;
                    }
                }

            }
            Singleton<RoomData>.Instance.GameType = GameType.SailingGame;
        }
    }
}
