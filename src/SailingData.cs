/*
 * Keeps the client's view of a sailing room in one singleton and updates it from server messages.
 * Create and join handlers fill in room options, boat and slot counts and the player and team
 * lists, then load the game scene at most once through IsCalledLoadScene. Team, captain, leave and
 * ready messages patch ListSailingPlayer or ListSailingBoat in place, matching players by name
 * without regard to case. Start messages give the game server's host and port, and the connect
 * reply starts the countdown and lets the key player ask for the first question.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Chat;
using DraneTia.APIDataType;
using Brirovel.ClientSocket;
using Brirovel.Common;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using Brirovel.Room;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UserInfo = Brirovel.Common.DTO.UserInfo;

public class SailingData : Singleton<SailingData>
{
    /// <summary>
    /// Identity of the local player as set when creating a room: user id, display name and the
    /// character index stored on the device.
    /// </summary>
    public class SailingKeyPlayer
    {
        public int CharacterIndex;
        public string DisplayName;
        public string UserID;
    }

    /// <summary>
    /// Boat count and seats per boat. They are set from the room config on create or from the team
    /// list on join, and SailingBoatRanking.AddPlayers reads the seat count to decide how many rows
    /// to make.
    /// </summary>
    public int NumberBoat { get; set; }
    public int NumberSlotInBoat { get; set; }

    public bool IsCreateRoom { get; set; }
    public bool IsJoinRoom { get; set; }
    /// <summary>
    /// Guards the scene load so that a second create or join response does not load the scene
    /// again; no shown code sets it back to false.
    /// </summary>
    public bool IsCalledLoadScene { get; set; }
    /// <summary>
    /// SUCCESS or FAILED, taken from the last own join response.
    /// </summary>
    public EnumStatus Connect { get; set; }

    public List<SailingGamePlayer> ListSailingPlayer { get; set; }
    public List<SailingGameBoat> ListSailingBoat { get; set; }
    public SailingKeyPlayer KeyPlayer { get; set; }

    /// <summary>
    /// Owner name from the join packet; a leave-room message replaces it only when the server sends
    /// a non-empty name.
    /// </summary>
    public string RoomOwner;
    private int SAILING_PORT;
    private string SAILING_URL;

    public void HandleCreateRoom(RoomGame roomData)
    {
        RoomOptionParam.Instance.roomId = roomData.roomId;
        RoomOptionParam.Instance.roomName = roomData.roomName;
        RoomOptionParam.Instance.roomPass = roomData.password;

        Singleton<RoomData>.Instance.GameType = GameType.SailingGame;
        RoomOptionParam.Instance.isRoomOwner = true;

        ChatData.Instance.RoomId = roomData.roomId;
        // configJson is parsed as JSON; its Team becomes NumberBoat and its PlayersPerTeam becomes
        // NumberSlotInBoat.
        ConfigJsonSailingGame config = JsonConvert.DeserializeObject<ConfigJsonSailingGame>(roomData.configJson);

        NumberBoat = config.Team;
        NumberSlotInBoat = config.PlayersPerTeam;

        IsCreateRoom = true;
        
        SailingData.SailingKeyPlayer keyPlayerData = new SailingKeyPlayer();
        keyPlayerData.UserID = Singleton<Config>.Instance.UserData.data.id;
        keyPlayerData.DisplayName = Singleton<Config>.Instance.UserInfo.displayName;
        // The character index is read from PlayerPrefs under the user name key; Unity returns 0
        // when that key was never saved.
        keyPlayerData.CharacterIndex = PlayerPrefs.GetInt(Singleton<Config>.Instance.UserData.data.userName);
        KeyPlayer = keyPlayerData;
        
        if (!IsCalledLoadScene)
        {
            IsCalledLoadScene = true;
            SceneBase.Instance.LoadScene(GameType.SailingGame.ToString(), LoadSceneMode.Single, true);
        }

        // Unlike the join path, the leave-main-screen message is sent on every create response,
        // even when the scene was already loaded.
        UserSocketClient.SendLeaveMainScreen();
    }

    public void HandleJoinRoomResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG SailingData HandleJoinRoomResponse data: " + messageObj.Data.ToString());

        // The payload's string form is parsed as JSON; only a SUCCESS status rebuilds state, and
        // any other status shows a notice.
        JoinRoomResponse response = JsonConvert.DeserializeObject<JoinRoomResponse>(messageObj.Data.ToString());

        if (response.Status == EnumStatus.SUCCESS)
        {
            Connect = EnumStatus.SUCCESS;
            Debug.LogError("EDG JOIN " + response.RoomInfo.RoomName + "ROOM SUCCESS");

            RoomInfo packetData = response.RoomInfo;

            List<SailingGamePlayer> players = new List<SailingGamePlayer>(packetData.listUsers.Count);
            List<SailingGameBoat> teams = new List<SailingGameBoat>(packetData.ListTeamInfos.Count);
            
            NumberBoat = packetData.ListTeamInfos.Count;
            // The seat count comes from the first team only, so the room must contain at least one
            // team, and all teams are treated as the same size.
            NumberSlotInBoat = packetData.ListTeamInfos[0].MaxPlayerInTeam;

            IsJoinRoom = true;

            // GET INFO ROOM
            RoomOptionParam.Instance.roomId = packetData.RoomId;
            RoomOptionParam.Instance.roomName = packetData.RoomName;
            RoomOptionParam.Instance.roomPass = packetData.Password;
            RoomData.Instance.GameType = packetData.GameType;
            RoomOptionParam.Instance.regionId = packetData.RegionId;
            RoomOwner = packetData.RoomOwner;
            ChatData.Instance.RoomId = packetData.RoomId;

            //SET DATA PLAYER
            for (int i = 0; i < packetData.listUsers.Count; i++)
            {
                UserInfo userData = packetData.listUsers[i];

                SailingGamePlayer player = new SailingGamePlayer();
                player.CharacterIndex = userData.CharacterIndex;
                player.UserName = userData.UserName;
                player.UserId = userData.UserId;
                player.TeamId = userData.TeamId;
                player.PositionIndex = userData.PositionIndex;
                player.IsReady = userData.IsReady;
                player.IsCaptain = userData.IsCaptain;
                players.Add(player);
            }

            ListSailingPlayer = new List<SailingGamePlayer>(players);

            // MaxPlayerInTeam and any other TeamInfo fields are not copied into SailingGameBoat;
            // only index and status are kept.
            for (int i = 0; i < packetData.ListTeamInfos.Count; i++)
            {
                TeamInfo teamData = packetData.ListTeamInfos[i];

                SailingGameBoat team = new SailingGameBoat();
                team.TeamIndex = teamData.TeamIndex;
                team.TeamStatus = teamData.TeamStatus;
                teams.Add(team);
            }

            ListSailingBoat = new List<SailingGameBoat>(teams);

            if (!IsCalledLoadScene)
            {
                IsCalledLoadScene = true;
                SceneBase.Instance.LoadScene(GameType.SailingGame.ToString(), LoadSceneMode.Single, true);
                // On this path the leave-main-screen message goes out only together with the first
                // scene load.
                UserSocketClient.SendLeaveMainScreen();
            }
        }
        else
        {
            Connect = EnumStatus.FAILED;

            // The failure code becomes display text through HandleMessageCode and is shown in a
            // closable notice.
            string message = HandleMessageCode(response.Message);

            Notice.Instance.Show("Thông báo", message, "", "Đóng", null, null, true);
        }
    }

    /// <summary>
    /// Rebuilds the same room, player and team state as an own join, but with no status check, no
    /// Connect change and no scene load. If the game instance exists, it is told to reload from
    /// this data.
    /// </summary>
    public void HandleOtherJoinRoomResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG SailingData HandleOtherJoinRoomResponse data: " + messageObj.Data.ToString());

        JoinRoomResponse response = JsonConvert.DeserializeObject<JoinRoomResponse>(messageObj.Data.ToString());

        RoomInfo packetData = response.RoomInfo;

        List<SailingGamePlayer> players = new List<SailingGamePlayer>(packetData.listUsers.Count);
        List<SailingGameBoat> teams = new List<SailingGameBoat>(packetData.ListTeamInfos.Count);
        
        NumberBoat = packetData.ListTeamInfos.Count;
        NumberSlotInBoat = packetData.ListTeamInfos[0].MaxPlayerInTeam;

        IsJoinRoom = true;

        // GET INFO ROOM
        RoomOptionParam.Instance.roomId = packetData.RoomId;
        RoomOptionParam.Instance.roomName = packetData.RoomName;
        RoomOptionParam.Instance.roomPass = packetData.Password;
        RoomData.Instance.GameType = packetData.GameType;
        RoomOptionParam.Instance.regionId = packetData.RegionId;
        RoomOwner = packetData.RoomOwner;
        ChatData.Instance.RoomId = packetData.RoomId;
        

        //SET DATA PLAYER
        for (int i = 0; i < packetData.listUsers.Count; i++)
        {
            UserInfo userData = packetData.listUsers[i];

            SailingGamePlayer player = new SailingGamePlayer();
            player.CharacterIndex = userData.CharacterIndex;
            player.UserName = userData.UserName;
            player.UserId = userData.UserId;
            player.TeamId = userData.TeamId;
            player.PositionIndex = userData.PositionIndex;
            player.IsReady = userData.IsReady;
            player.IsCaptain = userData.IsCaptain;
            players.Add(player);
        }

        ListSailingPlayer = new List<SailingGamePlayer>(players);

        for (int i = 0; i < packetData.ListTeamInfos.Count; i++)
        {
            TeamInfo teamData = packetData.ListTeamInfos[i];

            SailingGameBoat team = new SailingGameBoat();
            team.TeamIndex = teamData.TeamIndex;
            team.TeamStatus = teamData.TeamStatus;
            teams.Add(team);
        }

        ListSailingBoat = new List<SailingGameBoat>(teams);

        if (SailingGame.Instance)
            SailingGame.Instance.OnLoadGame();
    }

    public void HandleLeaveRoomResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG SailingData HandleLeaveRoomResponse data: " + messageObj.Data.ToString());

        LeaveRoomSailingResponse response = JsonConvert.DeserializeObject<LeaveRoomSailingResponse>(messageObj.Data.ToString());

        // An empty owner name keeps the current owner; RoomOwnerName must be present, because
        // Equals is called on it.
        if (!response.RoomOwnerName.Equals(""))
        {
            RoomOwner = response.RoomOwnerName;
        }

        // Leave-room replaces the entire player list with the server's list rather than patching
        // it.
        UpdatePlayers(response);
    }

    public void HandleJoinTeamResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG SailingData HandleJoinTeamResponse data: " + messageObj.Data.ToString());

        JoinTeamResponse response = JsonConvert.DeserializeObject<JoinTeamResponse>(messageObj.Data.ToString());

        UpdatePlayers(response);
    }

    public void HandleLeaveTeamResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG SailingData HandleLeaveTeamResponse data: " + messageObj.Data.ToString());

        LeaveTeamResponse response = JsonConvert.DeserializeObject<LeaveTeamResponse>(messageObj.Data.ToString());

        UpdatePlayers(response);
    }

    public void HandleSwapCaptain(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG SailingData HandleSwapCaptain data: " + messageObj.Data.ToString());

        InviteCaptainTeamResponse response = JsonConvert.DeserializeObject<InviteCaptainTeamResponse>(messageObj.Data.ToString());

        UpdatePlayers(response);
    }

    public void HandleChangeReadyResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG SailingData HandleChangeReadyResponse data: " + messageObj.Data.ToString());

        ChangeStatusTeamResponse response = JsonConvert.DeserializeObject<ChangeStatusTeamResponse>(messageObj.Data.ToString());

        // Ready changes touch only the team status, not any player's IsReady.
        UpdateTeams(response.TeamId, response.IsReady);
    }

    public void HandleConnectSailingSocket(SocketRequestMessage<UserGameAction> messageObj)
    {
        Debug.LogError("EDG SailingData HandleConnectSailingSocket data: " + messageObj.Data.ToString());

        StartGameRespone startGameRespone = JsonConvert.DeserializeObject<StartGameRespone>(messageObj.Data.ToString());
        
        // The port arrives as text and must be numeric, since int.Parse throws otherwise and
        // nothing after it runs.
        SAILING_PORT = int.Parse(startGameRespone.Port);
        SAILING_URL = startGameRespone.Host;
        
        // The game is put into prepare mode before the connection attempt, whatever its outcome.
        SailingGame.Instance.SetPreparePlay(true);

        //Connect play game socket
        if (Singleton<SailingSocketClient>.Instance.ConnectToSailingSocketServer(SAILING_PORT, SAILING_URL))
        {
            SailingSocketClient socketClient = new SailingSocketClient(Singleton<Config>.Instance.UserInfo.displayName);
        }
        else
        {
            Notice.Instance.Show("THÔNG BÁO", "Bạn đã mất kết nối với trò chơi", "", "Đóng", null, null, true);
        }
    }

    public void HandleConnectSuccess(SocketMessage messageObj)
    {
        Debug.LogError("EDG SailingData HandleConnectSuccess data: " + messageObj.Data.ToString());

        ConnectPlayGameSocketResponseDTO response = JsonConvert.DeserializeObject<ConnectPlayGameSocketResponseDTO>(messageObj.Data.ToString());
        
        Debug.LogError("SAILINGSOCKET CONNECT: " + response.Status.ToString());
        // Only a SUCCESS status starts the countdown; any other status shows a notice instead.
        if (response.Status == EnumStatus.SUCCESS)
        {
            SailingGame.Instance.StartCountdown();
            SailingPlayer keyPlayer = SailingGame.Instance.GetKeyPlayer();
            
            // Both names are upper-cased before comparing, so only the client whose display name
            // matches the key player's name, ignoring case, sends the first question request.
            if (Singleton<Config>.Instance.UserInfo.displayName.ToUpper().Equals(keyPlayer.PlayerName.ToUpper()))
            {
                Debug.LogError("EDG Send FirstQuestion");
                SailingSocketClient.SendRequestQuestion();
            }
        }
        else
        {
            Notice.Instance.Show("THÔNG BÁO", "B?n ?� m?t k?t n?i v?i tr� ch?i", "", "?�ng", null, null,
                true);
        }
    }

    private void UpdatePlayers(LeaveRoomSailingResponse leaveRoom)
    {
        ListSailingPlayer = leaveRoom.listUsers;
    }

    /// <summary>
    /// Patches the named player's team and seat, where TeamId "-1" means no team. Seat 0 in a real
    /// team makes the player captain: team "2" with seat 0 sets IsCaptain to true, while seat 3
    /// leaves IsCaptain as it was.
    /// </summary>
    private void UpdatePlayers(JoinTeamResponse joinTeamResponse)
    {
        foreach (SailingGamePlayer player in ListSailingPlayer)
        {
            if (player.UserName.ToUpper().Equals(joinTeamResponse.UserName.ToUpper()))
            {
                player.TeamId = joinTeamResponse.TeamId;
                player.PositionIndex = joinTeamResponse.PositionIndex;

                if (!player.TeamId.Equals("-1") && player.PositionIndex == 0)
                {
                    player.IsCaptain = true;
                }
            }
        }
    }

    /// <summary>
    /// The leaver gets team "-1", the server's seat and no captaincy, and the player named
    /// CaptainName is set to seat 0 of TeamId as captain. Both checks run for every player, so if
    /// the two names match, the captain update runs second and wins.
    /// </summary>
    private void UpdatePlayers(LeaveTeamResponse leaveTeamResponse)
    {
        foreach (SailingGamePlayer player in ListSailingPlayer)
        {
            if (player.UserName.ToUpper().Equals(leaveTeamResponse.UserName.ToUpper()))
            {
                player.TeamId = "-1";
                player.PositionIndex = leaveTeamResponse.PositionIndex;
                player.IsCaptain = false;
            }

            if (player.UserName.ToUpper().Equals(leaveTeamResponse.CaptainName.ToUpper()))
            {
                player.TeamId = leaveTeamResponse.TeamId;
                player.PositionIndex = 0;
                player.IsCaptain = true;
            }
        }
    }

    /// <summary>
    /// Every local player is compared with every player in the team list, so the cost grows with
    /// both sizes; players missing from that list are left unchanged.
    /// </summary>
    private void UpdatePlayers(InviteCaptainTeamResponse swapCaptainResponse)
    {
        foreach (SailingGamePlayer player in ListSailingPlayer)
        {
            for (int i = 0; i < swapCaptainResponse.listUserInTeam.Count; i++)
            {
                SailingGamePlayer responsePlayer = swapCaptainResponse.listUserInTeam[i];

                if (player.UserName.ToUpper().Equals(responsePlayer.UserName.ToUpper()))
                {
                    player.TeamId = responsePlayer.TeamId;
                    player.PositionIndex = responsePlayer.PositionIndex;
                    player.IsCaptain = responsePlayer.IsCaptain;
                }
            }
        }
    }

    /// <summary>
    /// Every team whose TeamIndex equals the given id gets READY or NOT_READY; if no team matches,
    /// nothing changes.
    /// </summary>
    private void UpdateTeams(string teamId, bool isReady)
    {
        for (int i = 0; i < ListSailingBoat.Count; i++)
        {
            SailingGameBoat team = ListSailingBoat[i];

            if (team.TeamIndex.Equals(teamId))
            {
                TeamStatus teamStatus = ConvertBoolToTeamStatus(isReady);
                team.TeamStatus = teamStatus;
            }
        }
    }

    private TeamStatus ConvertBoolToTeamStatus(bool isReady)
    {
        if (isReady)
        {
            return TeamStatus.READY;
        }

        return TeamStatus.NOT_READY;
    }

    /// <summary>
    /// Maps a join failure code to message text; codes without a case here fall back to the NONE
    /// text.
    /// </summary>
    public string HandleMessageCode(MessageCode messageCode)
    {
        switch (messageCode)
        {
            case MessageCode.NONE:
                return SailingConfig.NONE;

            case MessageCode.FULL_ROOM:
                return SailingConfig.FULL_ROOM;

            case MessageCode.WRONG_PASSWORD:
                return SailingConfig.WRONG_PASSWORD;

            case MessageCode.ROOM_NOT_OPEN:
                return SailingConfig.ROOM_NOT_OPEN;

            case MessageCode.FULL_TEAM:
                return SailingConfig.FULL_TEAM;
        }

        return SailingConfig.NONE;
    }
}

/// <summary>
/// Adds no members to UserInfo; it is used as the element type of ListSailingPlayer and of the
/// server's user lists.
/// </summary>
public class SailingGamePlayer : UserInfo
{
}

/// <summary>
/// Adds no members to TeamInfo; ListSailingBoat holds these.
/// </summary>
public class SailingGameBoat : TeamInfo
{
}

public class JoinRoomSailingResponse
{
    public SailingGameRoomInfo roomInfo { get; set; }
    public EnumStatus Status { get; set; }
    public MessageCode Message { get; set; }
}

/// <summary>
/// Shape of the leave-room payload: the full user list and the new owner's name, which may be
/// empty.
/// </summary>
public class LeaveRoomSailingResponse
{
    public List<SailingGamePlayer> listUsers { get; set; }
    public string RoomOwnerName { get; set; }
}

public class SailingGameRoomInfo : RoomInfo
{
}
