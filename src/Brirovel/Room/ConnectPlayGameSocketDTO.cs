/*
 * Connection payload for a game socket: game type, access token, character index, level, map id,
 * equipment keyed by body position, position coordinates, display name, and reconnect and viewer
 * flags.
 */
using System.Collections.Generic;
using Brirovel.Common.Enum;

namespace Brirovel.Room
{
    public class ConnectPlayGameSocketDTO
    {
        public GameType GameType { get; set; }
        public string access_token { get; set; }
        public int CharacterIndex { get; set; }
        public int Level { get; set; }
        public string MapId { get; set; }
        public Dictionary<BodyPositionEnum, string> CharacterEquipments { get; set; }
        /// <summary>
        /// Coordinates are ints here, whereas LoginRequest carries them as doubles.
        /// </summary>
        public int PlayerPositionX { get; set; }
        public int PlayerPositionY { get; set; }
        public int PlayerPositionZ { get; set; }
        public string DisplayName { get; set; }
        public bool IsReconnect { get; set; }
        public bool IsViewer { get; set; }
    }
}
