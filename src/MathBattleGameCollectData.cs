/*
 * Keeps the client-side state of a math battle room in a singleton and turns room socket responses
 * into that state. Creating or joining a room fills the shared RoomOptionParam values and the chat
 * room id, builds ListMathBattlePlayer, and sets KeyPlayerDisplayName to the owner. Ready and
 * leave responses then patch or replace that list. When the MathBattleGame scene object exists,
 * changes are pushed to it straight away; while the client is still in the main scene, create and
 * join switch to the MathBattleGame scene instead. Failed joins are turned into a notice through
 * HandleMessageCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Duck.Http;
using DraneTia.APIDataType;
using Brirovel.ClientSocket;
using Brirovel.Common;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using Brirovel.Room;
using Newtonsoft.Json;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UserInfo = Brirovel.Common.DTO.UserInfo;

public class MathBattleGameCollectData : Singleton<MathBattleGameCollectData>
{
    public string RoomName { get; set; } = string.Empty;
    public int MathBattle_PORT;
    public string MathBattle_URL;

    public bool IsOpenListRoom = false;

    /// <summary>
    /// Set to false in this class each time the player list is built or replaced.
    /// </summary>
    public bool IsRenderPlayerDone { get; set; }

    public int indexViewer { get; set; }

    public int NumberPlayer { get; set; }

    /// <summary>
    /// Is the user create room?
    /// </summary>
    public bool IsCreateRoom { get; set; }

    /// <summary>
    /// Is the user join room?
    /// </summary>
    public bool IsJoinRoom { get; set; }

    public bool IsReconnect { get; set; }

    /// <summary>
    /// Holds the outcome of the last join response, SUCCESS or FAILED.
    /// </summary>
    public EnumStatus Connect { get; set; }

    public List<MathBattleGamePlayer> ListMathBattlePlayer { get; set; }

    public MathBattleGameOption GameOption { get; set; } = MathBattleGameOption.MULTIBALLOON;

    /// <summary>
    /// Display name of the room owner; ranking rows compare names against it, ignoring case, to
    /// show the key icon.
    /// </summary>
    public string KeyPlayerDisplayName { get; set; }

    public MathBattlePlayer MyMathBattlePlayer { get; set; }

    public MathBattleGameType MathBattleGameType { get; set; }

    public bool StartGameSuccess { get; set; } 

    /// <summary>
    /// Sets up local state after this client's own room creation succeeds. NumberPlayer is read
    /// directly from PlayersPerTeam, so configJson must deserialize to a non-null
    /// ConfigJsonMathBattleGame or the method stops before the player list is built.
    /// </summary>
    public void HandleCreateRoom(RoomGame roomData)
    {
        //Create room success with room master
        RoomOptionParam.Instance.roomId = roomData.roomId;
        Debug.LogError("ID Room:" + roomData.roomId);
        RoomOptionParam.Instance.roomName = roomData.roomName;
        RoomOptionParam.Instance.roomPass = roomData.password;
        Singleton<RoomData>.Instance.GameType = Singleton<RoomData>.Instance.GameType;
        RoomOptionParam.Instance.isRoomOwner = true;
        Singleton<global::Chat.ChatData>.Instance.RoomId = roomData.roomId;

        ConfigJsonMathBattleGame jsonConfig = JsonConvert.DeserializeObject<ConfigJsonMathBattleGame>(roomData.configJson);
        NumberPlayer = jsonConfig.PlayersPerTeam;

        IsCreateRoom = true;

        // The creator's entry comes from the logged-in user's profile and equipped items and is
        // marked as owner; whether it is a viewer follows isMasterClientViewer.
        MathBattleGamePlayer playerInfo = new MathBattleGamePlayer();
        playerInfo.UserId = Config.Instance.UserInfo.id;
        playerInfo.DisplayName = Config.Instance.UserInfo.displayName;
        playerInfo.UserName = Config.Instance.UserInfo.userName;
        var myPlayer = Config.Instance.MyPlayer;
        playerInfo.CharacterEquipments = myPlayer.GetCharacterEquipments();
        playerInfo.CharacterIndex = Config.Instance.UserInfo.lastSelectedCharacterIndex;
        playerInfo.IsRoomOwner = true;
        playerInfo.IsViewer = RoomOptionParam.Instance.isMasterClientViewer;
        KeyPlayerDisplayName = playerInfo.DisplayName;

        Debug.LogError("SceneStatus" + Config.Instance.SceneStatus.ToString());

        // The status is changed before the scene load, so a later create or join response in this
        // class no longer matches IN_MAIN_SCENE and does not load the scene a second time; the
        // server is then told the main screen was left.
        if (Config.Instance.SceneStatus == SceneStatus.IN_MAIN_SCENE)
        {
            Config.Instance.SceneStatus = SceneStatus.IS_LEAVING_MAIN_SCENE;
            SceneBase.Instance.LoadScene("MathBattleGame", LoadSceneMode.Single);
            UserSocketClient.SendLeaveMainScreen();
        }

        // The room starts with only the creator, and the list is later replaced wholesale by join
        // or leave handling.
        List<MathBattleGamePlayer> players = new List<MathBattleGamePlayer>();

        players.Add(playerInfo);

        ListMathBattlePlayer = players;
        IsRenderPlayerDone = false;
    }

    /// <summary>
    /// Applies one player's ready change. If the game scene object exists, its view is updated by
    /// display name; otherwise the stored list is patched so the state is already there when the
    /// list is rendered. Name matching ignores case, and every entry with a matching name is
    /// updated.
    /// </summary>
    public void HandleChangeReadyResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG HandleChangeReadyResponse data: " + messageObj.Data.ToString());

        ReadyIndividualResponseDto readyRespond = JsonConvert.DeserializeObject<ReadyIndividualResponseDto>(messageObj.Data.ToString());

        if (!!MathBattleGame.Instance)
        {
            MathBattleGame.Instance.UpdatePlayerStatus(readyRespond.DisplayName, readyRespond.IsReady);
        }
        else
        {
            foreach (var playerMathBattle in this.ListMathBattlePlayer)
            {
                if (playerMathBattle.DisplayName.ToLower().Equals(readyRespond.DisplayName.ToLower()))
                {
                    playerMathBattle.IsReady = readyRespond.IsReady;
                }
            }
        }
    }

    /// <summary>
    /// Handles the server's answer to a join request. On SUCCESS, the room's shared parameters are
    /// taken from RoomInfo and ListMathBattlePlayer is rebuilt from listUsers; on failure, Connect
    /// becomes FAILED and a notice shows the mapped message.
    /// </summary>
    public void HandleJoinRoomResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        JoinRoomResponse joinRoomObj = JsonConvert.DeserializeObject<JoinRoomResponse>(messageObj.Data.ToString());

        if (joinRoomObj.Status == EnumStatus.SUCCESS)
        {
            Connect = EnumStatus.SUCCESS;
            Debug.LogError("EDG JOIN " + joinRoomObj.RoomInfo.RoomName + " ROOM SUCCESS");
            var roomInfo = joinRoomObj.RoomInfo;

            // Here NumberPlayer is set to the number of team entries in the room.
            NumberPlayer = roomInfo.ListTeamInfos.Count;
            ListMathBattlePlayer = new List<MathBattleGamePlayer>();
            IsRenderPlayerDone = false;
            IsJoinRoom = true;

            RoomOptionParam.Instance.roomId = roomInfo.RoomId;
            RoomOptionParam.Instance.roomName = roomInfo.RoomName;
            RoomOptionParam.Instance.roomPass = roomInfo.Password;
            Singleton<RoomData>.Instance.GameType = roomInfo.GameType;
            RoomOptionParam.Instance.regionId = roomInfo.RegionId;
            Singleton<global::Chat.ChatData>.Instance.RoomId = roomInfo.RoomId;

            for (int i = 0; i < roomInfo.listUsers.Count; ++i)
            {
                var userInfo = roomInfo.listUsers[i];
                MathBattleGamePlayer playerInfo = new()
                {
                    CharacterIndex = userInfo.CharacterIndex,
                    UserName = userInfo.UserName,
                    DisplayName = userInfo.DisplayName,
                    UserId = userInfo.UserId,
                    TeamId = userInfo.TeamId,
                    PositionIndex = userInfo.PositionIndex,
                    IsReady = userInfo.IsReady,
                    IsCaptain = userInfo.IsCaptain,
                    IsViewer = userInfo.IsViewer,
                    CharacterEquipments = userInfo.CharacterEquipments
                };

                // A user counts as owner if the server flags it or if its display name equals
                // RoomOwner, ignoring case; for example, RoomOwner "player1" marks a user shown as
                // "Player1". If several users match, the last one processed becomes
                // KeyPlayerDisplayName.
                if (userInfo.IsRoomOwner || roomInfo.RoomOwner.ToLower().Equals(playerInfo.DisplayName.ToLower()))
                {
                    playerInfo.IsRoomOwner = true;
                    KeyPlayerDisplayName = playerInfo.DisplayName;
                }
                else
                {
                    playerInfo.IsRoomOwner = false;
                }

                ListMathBattlePlayer.Add(playerInfo);
            }

            // Renders immediately when already inside the game scene; the main-scene branch below
            // loads the scene instead and returns.
            if (MathBattleGame.Instance != null)
            {
                MathBattleGame.Instance.RenderPlayer(ListMathBattlePlayer);
            }

            if (Config.Instance.SceneStatus == SceneStatus.IN_MAIN_SCENE)
            {
                Config.Instance.SceneStatus = SceneStatus.IS_LEAVING_MAIN_SCENE;
                SceneBase.Instance.LoadScene("MathBattleGame", LoadSceneMode.Single);
                UserSocketClient.SendLeaveMainScreen();
                return;
            }
        }
        else
        {
            Connect = EnumStatus.FAILED;

            string messageWarning = HandleMessageCode(joinRoomObj.Message);

            // A full room or full team requests the room list for the current game type again.
            // Other game types and other failure codes skip that refresh, but the notice below is
            // shown for every failure.
            if (joinRoomObj.Message == MessageCode.FULL_ROOM || joinRoomObj.Message == MessageCode.FULL_TEAM)
            {
                switch (Singleton<RoomData>.Instance.GameType)
                {
                    case GameType.TypingGame:
                        API.GetListRoom("TypingGame");
                        break;
                    case GameType.MathBattleGame:
                        API.GetListRoom("MathBattleGame");
                        break;
                    case GameType.SailingGame:
                        API.GetListRoom("SailingGame");
                        break;
                }
            }

            Notice.Instance.Show("Thông báo", messageWarning, "", "Đóng");
        }
    }

    /// <summary>
    /// After someone leaves, replaces the whole player list with the server's listUsers and
    /// re-renders it if the game scene object exists.
    /// </summary>
    public void HandleLeaveRoomResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG SailingData HandleLeaveRoomResponse data: " + messageObj.Data.ToString());

        LeaveRoomMathBattleResponse leaveRoomRespond = JsonConvert.DeserializeObject<LeaveRoomMathBattleResponse>(messageObj.Data.ToString());

        // Only a non-empty RoomOwnerName replaces KeyPlayerDisplayName.
        if (!leaveRoomRespond.RoomOwnerName.Equals(""))
        {
            KeyPlayerDisplayName = leaveRoomRespond.RoomOwnerName;
        }

        ListMathBattlePlayer = leaveRoomRespond.listUsers;
        IsRenderPlayerDone = false;

        if (MathBattleGame.Instance != null)
        {
            MathBattleGame.Instance.RenderPlayer(ListMathBattlePlayer);
        }
    }

    /// <summary>
    /// Maps a server message code to its display text from MathBattleConfig; codes without a case
    /// fall back to the NONE text.
    /// </summary>
    public string HandleMessageCode(MessageCode messageCode)
    {
        switch (messageCode)
        {
            case MessageCode.NONE:
                return MathBattleConfig.NONE;
            case MessageCode.FULL_ROOM:
                return MathBattleConfig.FULL_ROOM;
            case MessageCode.WRONG_PASSWORD:
                return MathBattleConfig.WRONG_PASSWORD;
            case MessageCode.ROOM_NOT_OPEN:
                return MathBattleConfig.ROOM_NOT_OPEN;
            case MessageCode.FULL_TEAM:
                return MathBattleConfig.FULL_TEAM;
            default:
                return MathBattleConfig.NONE;
        }
    }
}

public class MathBattleGamePlayer : UserInfo
{

}

public class LeaveRoomMathBattleResponse
{
    public List<MathBattleGamePlayer> listUsers { get; set; }

    public string RoomOwnerName { get; set; }

}
