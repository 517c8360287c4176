// Stand-in for the PlayFab SDK's PlayFab.ClientModels.PlayerLeaderboardEntry (SDK not available here).
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public class PlayerLeaderboardEntry
    {
        public string DisplayName;
        public string PlayFabId;
        public int Position;
        public int StatValue;
    }
}
