/*
 * Manages the WorldPlayer avatars in a shared map. Start waits until SyncData lists at least one
 * player, pings the socket server and spawns from that list. Overloads handle a new joiner, an
 * input sync message that spawns a remote player on demand, and a list received on entering a
 * room. DeletePlayer deactivates a player and queues it in _queuePlayers for reuse, and every
 * spawn path takes from that pool before creating a new prefab instance. The local player is
 * spawned only while LocalPlayerInstance is null, and it becomes Config.MyPlayer with its own
 * control, camera and layer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brirovel;
using Brirovel.ClientSocket;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using Brirovel.Room;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DraneTia
{
    public class LobbyRoomManager : MonoBehaviour
    {
        /// <summary>
        /// Pool of players deactivated by DeletePlayer. A spawn dequeues from here before
        /// instantiating a new prefab.
        /// </summary>
        private Queue<WorldPlayer> _queuePlayers = new Queue<WorldPlayer>();
        /// <summary>
        /// Players currently in use. Entries can be null (the parameterless InitPlayer adds an
        /// unassigned reference for remote players), which is why every lookup checks for null.
        /// </summary>
        private List<WorldPlayer> _players { get; set; } = new List<WorldPlayer>();

        [SerializeField] GameObject WaitingPanel;

        bool IsGoingToArena = false;

        public static LobbyRoomManager Instance;
        private WorldPlayer _playerTemp;

        /// <summary>
        /// Loads the "WorldPlayer" prefab from Resources on first access and caches it in
        /// _playerTemp for later spawns.
        /// </summary>
        private WorldPlayer _playerPrefab
        {
            get
            {
                if (_playerTemp == null)
                {
                    _playerTemp = Resources.Load<WorldPlayer>("WorldPlayer");
                }

                return _playerTemp;
            }
        }

        /// <summary>
        /// Reference to the local instance of the player.
        /// </summary>
        public static GameObject LocalPlayerInstance;

        private void Awake()
        {
            Instance = this;
        }

        // Start is called before the first frame update
        IEnumerator Start()
        {
            // The room id is cleared before waiting, so the lobby starts with no room selected.
            RoomOptionParam.Instance.roomId = string.Empty;
            //check list user
            while (Singleton<SyncData>.Instance.ListPlayerInMap.Count == 0)
            {
                yield return null;
            }

            UserSocketClient.SendPing();
            InitPlayer();
        }
        /// <summary>
        /// Uses an exact, case-sensitive name comparison, while GetPlayer and DeletePlayer compare
        /// upper-cased names. "Linh" and "LINH" count as different here.
        /// </summary>
        bool IsSpawnedPlayer(string playerName)
        {
            foreach (var item in _players)
            {
                if (item)
                {
                    if (item.PlayerName.Equals(playerName))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Walks the SyncData player list. An entry already spawned only refreshes the local
        /// player's level. The local user's entry, while no local instance exists, is spawned at
        /// Config.SpawnerPlace. Every other entry has its equipment stored in SkinManager, to be
        /// applied when the SyncInput overload later spawns that player.
        /// </summary>
        public void InitPlayer()
        {
            // The waiting panel is hidden first, before the list is checked.
            HideWaitingPanel();
            var playerData = Singleton<SyncData>.Instance.ListPlayerInMap;

            if (Singleton<SyncData>.Instance.ListPlayerInMap.Count == 0)
            {
                // Both the empty-list message and the list of names are logged at error level.
                Debug.LogError("list user in map rỗng");
            }
            else
            {
                string usersInMap = "Users in map: ";
                foreach (var item in Singleton<SyncData>.Instance.ListPlayerInMap)
                {
                    usersInMap += " --- " + item.PlayerName;
                }

                Debug.LogError(usersInMap);
            }


            for (int i = 0; i < playerData.Count; i++)
            {
                UserInMap item = playerData[i];
                if (IsSpawnedPlayer(item.PlayerName))
                {
                    // The local player is recognised by comparing upper-cased names with the
                    // account's display name.
                    if (item.PlayerName.ToUpper()
                        .Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()))
                    {
                        Singleton<Config>.Instance.MyPlayer.SetLevel(item.Level.ToString());
                    }


                    continue;
                }

                WorldPlayer player = null;
                if (item.PlayerName.ToUpper().Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()) &&
                    LocalPlayerInstance == null)
                {
                    Vector3 position = Singleton<Config>.Instance.SpawnerPlace;
                    if (_queuePlayers.Count > 0)
                    {
                        player = _queuePlayers.Dequeue();
                        player.transform.position = position;
                        player.gameObject.SetActive(true);
                        _players.Add(player);
                    }
                    else
                    {
                        player = Instantiate(_playerPrefab, position, Quaternion.identity);
                        _players.Add(player);
                    }

                    // Setting LocalPlayerInstance stops any later call from spawning a second
                    // local player until ClearPlayers resets it.
                    LocalPlayerInstance = player.gameObject;
                    // MyPlayer is assigned before the setup calls below, which go through it. Init
                    // with the map data runs last.
                    Singleton<Config>.Instance.MyPlayer = player;

                    Singleton<Config>.Instance.MyPlayer.SetSelfControl();
                    Singleton<Config>.Instance.MyPlayer.ShowCamera();
                    Singleton<Config>.Instance.MyPlayer.SetLayer(Constants.MY_PLAYER_LAYER);

                    player.Init(item);
                }
                else
                {
                    _players.Add(player);
                    Singleton<SkinManager>.Instance.DicSkinPlayer[item.PlayerName] = item.CharacterEquipments;
                }
            }
        }

        

        /// <summary>
        /// Khi một user mới join vào map
        /// </summary>
        /// <param name="playerData"></param>
        public void InitPlayer(UserInMap playerData)
        {
            // For a new joiner nothing is spawned here. Only the skin is recorded, or, if the
            // player is already spawned and is the local user, the level is refreshed. The remote
            // avatar appears later through the SyncInput overload.
            if (IsSpawnedPlayer(playerData.PlayerName))
            {
                if (playerData.PlayerName.ToUpper().Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()))
                    Singleton<Config>.Instance.MyPlayer.SetLevel(playerData.Level.ToString());

                return;
            }

            Singleton<SkinManager>.Instance.DicSkinPlayer[playerData.PlayerName] = playerData.CharacterEquipments;
        }


        public void InitPlayer(SyncInput syncInputData)
        {
            // Finds the sender in SyncData by lower-cased name, so "Linh" matches "LINH".
            UserInMap playerData =
                Singleton<SyncData>.Instance.ListPlayerInMap.FirstOrDefault(x =>
                    x.PlayerName.ToLower().Equals(syncInputData.PlayerName.ToLower()));
            var isSpawnedPlayer = IsSpawnedPlayer(syncInputData.PlayerName);
            var isMyPlayerName = syncInputData.PlayerName.ToUpper()
                .Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper());
            // Nothing is spawned when the sender is not in the list, is already spawned or is the
            // local user. Nothing is spawned either once PlayerVisible holds 50 or more entries.
            if (playerData == null || (playerData.Equals(null) || isSpawnedPlayer || isMyPlayerName ||
                                       Singleton<SyncData>.Instance.PlayerVisible.Count >= 50))
            {
                return;
            }

            WorldPlayer player = null;
            // A pooled player keeps its previous transform; the position is not set here, unlike
            // on the local-player path.
            if (_queuePlayers.Count > 0)
            {
                player = _queuePlayers.Dequeue();
                player.gameObject.SetActive(true);
                _players.Add(player);
            }
            else
            {
                player = Instantiate(_playerPrefab);
                _players.Add(player);
            }

            // A remote avatar gets no camera and no arrow, and is placed on the other-player layer
            // before Init applies its data.
            player.HideCamera();
            player.HideArrow();
            player.SetLayer(Constants.OTHER_PLAYER_LAYER);
            player.Init(playerData);

            // Scans every saved skin for a case-insensitive name match and applies non-null
            // equipment after Init.
            foreach (var item in Singleton<SkinManager>.Instance.DicSkinPlayer)
            {
                if (player.PlayerName.ToUpper().Equals(item.Key.ToUpper()) && item.Value != null)
                {
                    player.ChangeSkin(item.Value, player.PlayerName);
                }
            }
        }

        /// <summary>
        /// Khi vào phòng 
        /// </summary>
        /// <param name="playerData"></param>
        public void InitPlayer(List<UserInMap> playerData)
        {
            // Same steps as the parameterless InitPlayer, with two differences. The local player
            // spawns at the account's saved coordinates. Remote entries only have their skin
            // stored, and nothing is added to _players for them.
            for (int i = 0; i < playerData.Count; i++)
            {
                UserInMap item = playerData[i];
                if (IsSpawnedPlayer(item.PlayerName))
                {
                    if (item.PlayerName.ToUpper()
                        .Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()))
                    {
                        Singleton<Config>.Instance.MyPlayer.SetLevel(item.Level.ToString());
                    }


                    continue;
                }

                WorldPlayer player = null;
                if (item.PlayerName.ToUpper().Equals(Singleton<Config>.Instance.UserInfo.displayName.ToUpper()) &&
                    LocalPlayerInstance == null)
                {
                    // Y is raised by 0.5, so a saved height of 2.0 spawns the player at 2.5.
                    Vector3 position = new Vector3(Singleton<Config>.Instance.UserInfo.playerPositionX,
                        Singleton<Config>.Instance.UserInfo.playerPositionY + .5f,
                        Singleton<Config>.Instance.UserInfo.playerPositionZ);
                    if (_queuePlayers.Count > 0)
                    {
                        player = _queuePlayers.Dequeue();
                        player.transform.position = position;
                        player.gameObject.SetActive(true);
                        _players.Add(player);
                    }
                    else
                    {
                        player = Instantiate(_playerPrefab, position, Quaternion.identity);
                        _players.Add(player);
                    }

                    LocalPlayerInstance = player.gameObject;
                    Singleton<Config>.Instance.MyPlayer = player;

                    Singleton<Config>.Instance.MyPlayer.SetSelfControl();
                    Singleton<Config>.Instance.MyPlayer.ShowCamera();
                    Singleton<Config>.Instance.MyPlayer.SetLayer(Constants.MY_PLAYER_LAYER);

                    player.Init(item);
                }
                else
                {
                    Singleton<SkinManager>.Instance.DicSkinPlayer[item.PlayerName] = item.CharacterEquipments;
                }
            }
        }


        /// <summary>
        /// Matches names case-insensitively and ignores unknown names. The found player is hidden,
        /// removed from the active list and pooled.
        /// </summary>
        public void DeletePlayer(string name)
        {
            WorldPlayer removedPlayer = _players.FirstOrDefault(x => x != null && x.PlayerName.ToUpper()
                .Equals(name.ToUpper()));
            if (removedPlayer != null)
            {
                removedPlayer.gameObject.SetActive(false);
                _players.Remove(removedPlayer);
                _queuePlayers.Enqueue(removedPlayer);
                // The per-frame message budget is set to the pool size times NUMBER_OF_SOCKET_MSG.
                // With 3 pooled players and a value of 5, the budget becomes 15.
                Constants.NUMBER_OF_PROCESS_MSG_PER_FRAME = _queuePlayers.Count * Constants.NUMBER_OF_SOCKET_MSG;
            }
        }

        /// <summary>
        /// Drops every reference without deactivating or destroying the objects. Resetting
        /// LocalPlayerInstance lets the next InitPlayer spawn the local player again.
        /// </summary>
        public void ClearPlayers()
        {
            _queuePlayers.Clear();
            _players.Clear();
            LocalPlayerInstance = null;
        }

        public void UpdateSkinPlayer(UpdateCharacterEquipment characterEquipment)
        {
            // Uses an exact, case-sensitive comparison to decide whether the global avatar UI
            // shows the local user.
            if (characterEquipment.DisplayName.Equals(Singleton<Config>.Instance.UserInfo.displayName))
            {
                UIGlobal.Instance.UpdateAvatar(characterEquipment.CharacterEquipments);
            }

            WorldPlayer player = GetPlayer(characterEquipment.DisplayName);
            if (player)
            {
                // A spawned player gets the new skin now. Otherwise the equipment is saved, so a
                // later spawn through the SyncInput overload applies it.
                player.ChangeSkin(characterEquipment.CharacterEquipments, characterEquipment.DisplayName);
            }
            else
            {
                Singleton<SkinManager>.Instance.DicSkinPlayer[characterEquipment.DisplayName] =
                    characterEquipment.CharacterEquipments;
            }
        }

        public void UpdateCharacterInfo(UpdateCharacterInfoDTO characterInfoDto)
        {
            // Level changes for players who are not spawned are dropped.
            WorldPlayer player = GetPlayer(characterInfoDto.PlayerName);
            if (player)
            {
                player.SetLevel(characterInfoDto.Level.ToString());
            }
        }

        /// <summary>
        /// Returns the first non-null player whose name matches ignoring case, or null.
        /// </summary>
        public WorldPlayer GetPlayer(string playerName)
        {
            return _players.FirstOrDefault(x => x != null && x.PlayerName.ToUpper().Equals(playerName.ToUpper()));
        }

        public WorldPlayer GetPlayerById(string userId)
        {
            // User ids are compared exactly.
            return _players.FirstOrDefault(x => x != null && x.UserId.Equals(userId));
        }

        public void ResolveConnection()
        {
            // Loads the Login scene in Single mode, which replaces all open scenes.
            Singleton<SceneBase>.Instance.LoadScene("Login", LoadSceneMode.Single, true);
        }

        public void ShowWaitingPanel()
        {
            WaitingPanel.SetActive(true);
        }

        public void HideWaitingPanel()
        {
            WaitingPanel.SetActive(false);
        }

        public void SetDefaultPosition()
        {
            // Does nothing when there is no local player.
            if (Singleton<Config>.Instance.MyPlayer == null)
            {
                return;
            }

            StartCoroutine(IESetPositionDefault());
        }

        /// <summary>
        /// Turns off the controller and camera objects, waits for the end of the frame, and moves
        /// the local player to Config.DefaultPosition. It then waits for the end of another frame
        /// before turning them back on, so both stay inactive while the position changes.
        /// </summary>
        IEnumerator IESetPositionDefault()
        {
            Singleton<Config>.Instance.MyPlayer.VThirdPersonController.gameObject.SetActive(false);
            Singleton<Config>.Instance.MyPlayer.VThirdPersonCamera.gameObject.SetActive(false);
            yield return new WaitForEndOfFrame();

            Singleton<Config>.Instance.MyPlayer.transform.localPosition = Config.DefaultPosition;

            yield return new WaitForEndOfFrame();

            Singleton<Config>.Instance.MyPlayer.VThirdPersonController.gameObject.SetActive(true);
            Singleton<Config>.Instance.MyPlayer.VThirdPersonCamera.gameObject.SetActive(true);
        }
    }
}
