/*
 * Holds shared configuration values: socket ports, service hosts, HTTP-style status numbers,
 * per-frame message limits, distances, layer indices and key strings. Only the four const members
 * are fixed. All the others are public static fields, so any code can reassign them at runtime and
 * the change is seen everywhere.
 */
using DraneTia;
using UnityEngine;
using Newtonsoft.Json;

namespace DraneTia
{
    public class Constants
    {
        /// <summary>
        /// The integer literal 1,000,000,000 is exactly representable as a float, so comparisons
        /// against it suffer no rounding.
        /// </summary>
        public const float OUT_OF_RANGE_DISTANCE = 1_000_000_000;
        
        public const int MAIN_PORT = 1027;
        public const int TYPING_PORT = 1028;
        
        public const int USER_SOCKET_PORT = 1032;
        #region API_Path

        public static string URL_BASE = "https://api.example";
        public static string HOST_TESTING_LOGGER = "https://logging-testing.example";
        public static string HOST_PRO_LOGGER = "https://logging.example";
        public static string CONNECTION_CHECK_URL = "http://google.com";
        public static string API_TOKEN = "";
        #endregion

        #region Other constant
        public static int TargetFPS = 60;
        public static string CHARACTER_INDEX = "CharacterIndex";
        /// <summary>
        /// Composite format string with a single {0} slot for use with string.Format; the text
        /// outside the slot is kept as is.
        /// </summary>
        public static string GAME_VERSION = "Phiên bản {0}";
        #endregion

        /// <summary>
        /// HTTP status numbers held as plain ints, so they compare directly with the int code
        /// fields of the response envelopes.
        /// </summary>
        public static int SUCCESS_CODE = 200;
        public static int ERROR_NOT_FOUND_CODE = 400;
        public static int ERROR_UNAUTHORIZED_CODE = 401;
        public static int SERVER_ERROR = 500;


        public static float TimeFlyBallon = 1.7f;
        public static float MultiTimeFlyBallon = 2f;

        public class PlayerCustom
        {
            public static string PlayerProperty_Ready = "Player_Ready";
            public static string IsViewer = "isViewer";
        }

        // Max play can join a room
        public static int MaxPlayers = 6;
        /// <summary>
        /// Exceeds MaxPlayers by exactly one.
        /// </summary>
        public static int MaxPlayersWithViewer = 7;


        // Number of msg response per processing game
        public static int NUMBER_OF_PROCESS_MSG_PER_FRAME = 30;

        // Number of socket msg response  per frame
        public static int NUMBER_OF_SOCKET_MSG = 12;

        // range to disable object
        public static float MAX_DISTANCE = 12;
        public static float MAX_PLAYER_DISPLAY = 100;

        // set layer for player and avatar
        public static int MY_PLAYER_LAYER = 7;
        /// <summary>
        /// Layer indices must lie in Unity's 0–31 range and refer to layers set up in the project,
        /// or masks built from them select nothing.
        /// </summary>
        public static int OTHER_PLAYER_LAYER = 8;
        public static int AVATAR_LAYER = 9;

        //path to resource empty character
        public static string RESOURCE_PATH = "RS/char ";

        public static string REALTIME_SOCKET_BASE = "tcp-socket.example";
        public static string UDP_SOCKET_BASE = "udp-socket.example";
        public static int SYNC_PORT = 9876;
    }
}
