/*
 * Trigger volume that tracks whether the local player is inside a region and sets the game type in
 * the shared RoomData. Enter and stay set GameType to MathBattleGame for any collider. Exit resets
 * GameType to None and clears MathBattleGameCollectData.IsOpenListRoom, but only when the leaving
 * collider is the local WorldPlayer. The isMine reference and the _isFirstCollision flag let
 * OnTriggerStay restore the in-region state whenever isMine is null.
 */
using UnityEngine;
using Brirovel.Room;

namespace DraneTia
{
    public class LoadMathBattleGame : MonoBehaviour
    {
        [SerializeField]
        GameObject isMine;
        WorldPlayer worldPlayer;

        public bool IsInGameRegion;
        bool _isFirstCollision =false;

        public void SetInGameRegion(bool _InGameRegion)
        {
            IsInGameRegion = _InGameRegion;
        }

        public bool GetInGameRegion ()
        {
            return IsInGameRegion;
        }

        private void OnTriggerEnter(Collider other) {
            // worldPlayer is overwritten by whichever collider touched last, and becomes null for
            // colliders that have no WorldPlayer.
            worldPlayer = other.GetComponent<WorldPlayer>();
            if(worldPlayer != null && worldPlayer.IsMine)
            {
                // The guard stops repeated enters from reinitializing; exit clears the flag, so
                // the next enter runs this block again.
                if(!_isFirstCollision ){ 
                    IsInGameRegion = true;
                    isMine = other.gameObject;
                    _isFirstCollision = true;
                    bool isInGameRegion = Singleton<MathBattleGameCollectData>.Instance.IsOpenListRoom;
                }

            }
            // Runs for every collider that enters, not only the local player.
            Singleton<RoomData>.Instance.GameType = GameType.MathBattleGame;
        }

        private void OnTriggerExit(Collider other)
        {
            worldPlayer = other.gameObject.GetComponent<WorldPlayer>();
            if (worldPlayer != null && worldPlayer.IsMine)
            {

                IsInGameRegion = false;
                // Exit leaves isMine non-null, so OnTriggerStay will not reinitialize until isMine
                // is cleared again.
                isMine = other.gameObject;
                _isFirstCollision =false;
                Singleton<MathBattleGameCollectData>.Instance.IsOpenListRoom = false;
                Singleton<RoomData>.Instance.GameType = GameType.None;

            }
        }
        private void OnTriggerStay(Collider other)
        {
            worldPlayer = other.gameObject.GetComponent<WorldPlayer>();
            if (worldPlayer != null && worldPlayer.IsMine)
            {
                // Reinitializes only while isMine is null, for example when the serialized
                // reference starts empty; IsInGameRegion ends up true.
                if (isMine == null)
                {
                    IsInGameRegion = false;
                    isMine = other.gameObject;
                    _isFirstCollision = true;
                    bool isInGameRegion = Singleton<MathBattleGameCollectData>.Instance.IsOpenListRoom;
                    if (!IsInGameRegion)
                    { IsInGameRegion = true; }
                }
            }
            Singleton<RoomData>.Instance.GameType = GameType.MathBattleGame;
        }
    }
}
