/*
 * Process-wide holder of the current room's options, created on first access to Instance as a
 * plain object with no Unity lifetime. Callers write the public fields directly. ResetRoomOptions
 * returns every field to the value its initializer gives, and ResetMasterClientViewer clears only
 * the viewer flag.
 */
namespace Brirovel.Room
{
    public class RoomOptionParam
    {
        private static RoomOptionParam _instance;

        public static RoomOptionParam Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RoomOptionParam();
                }
                return _instance;
            }
        }

        public string roomId = string.Empty;
        public string roomPass = string.Empty;
        public string roomName = string.Empty;
        public string roomNickName = string.Empty;
        public string regionId = string.Empty;
        public int level;
        public bool isRoomOwner;
        public bool isMasterClientViewer;
        public LanguageType languageType;
        public bool IsLanguageSelection;
        /// <summary>
        /// The ticket ids start as empty strings, not null, both here and after a reset.
        /// </summary>
        public string requiredTicketId = string.Empty;
        public string rewardTicketId = string.Empty;
        public int playerToReward;

        public void ResetRoomOptions()
        {
            roomId = string.Empty;
            roomPass = string.Empty;
            roomName = string.Empty;
            roomNickName = string.Empty;
            regionId = string.Empty;
            level = 0;
            isRoomOwner = false;
            isMasterClientViewer = false;
            // VN is zero, so this matches the field's initial default.
            languageType = LanguageType.VN;
            IsLanguageSelection = false;
            requiredTicketId = string.Empty;
            rewardTicketId = string.Empty;
            playerToReward = 0;
        }

        public void ResetMasterClientViewer()
        {
            isMasterClientViewer = false;
        }
    }
}
