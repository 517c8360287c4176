/*
 * Editor-created asset holding integer arena settings: room size, players playing, team count, and
 * how long each battle phase lasts.
 */
using UnityEngine;

namespace DraneTia
{
    [CreateAssetMenu]
    public class GameArenaConfig : ScriptableObject
    {
        #region Room Config
        [Header("Room Config")]
        public int PlayerInRoomNumber;
        public int PlayerPlayingNumber;
        public int TeamNumber;
        #endregion

        #region Arena Config
        [Header("Arena Config")]
        public int WaitStartBattleTime;
        public int WaitShowTeamOrdersTime;
        public int WaitPlayerSitOnPulpitTime;
        public int PlayerTellingStoryTime;
        public int VottingTime;
        #endregion
    }
}
