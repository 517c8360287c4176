/*
 * Keeps the client's single TCP connection to the user socket server and routes traffic in both
 * directions over it. ConnectToUserSocketServer opens the shared static socket. The constructor
 * then starts a receive thread. That thread reads one frame at a time, parses it as a
 * SocketMessage and passes it by MessageGroup to the chat, game, friend or connect handler. Each
 * handler parses an inner SocketRequestMessage typed with its own action enum and hands most of
 * the work for that ActionType to UnityMainThread.StartAnAction instead of running it on the
 * receive thread. The static Send methods build the same two-layer envelope and write it with
 * SocketUtils.SendSocketData. CloseSocket raises _isCloseByClient before tearing the socket down,
 * so the exception this causes in the receive loop is not reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using DuckTalk;
using DraneTia;
using DraneTia.APIDataType;
using Brirovel;
using Chat;
using Brirovel.Common.DTO;
using Brirovel.Room;
using Brirovel.Common;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using static DraneTia.Constants;


namespace Brirovel.ClientSocket
{
    /// <summary>
    /// The socket and the close flag are static, so every instance and every static Send method
    /// share one connection and one close state.
    /// </summary>
    public class UserSocketClient : Singleton<UserSocketClient>
    {
        /// <summary>
        /// Replaced on each ConnectToUserSocketServer call and set to null by CloseSocket. The
        /// receive loop reads it again on every iteration, so a null or disconnected socket ends
        /// that loop.
        /// </summary>
        private static Socket _clientSocket;
        /// <summary>
        /// Set true by CloseSocket just before shutdown and back to false on each new connection
        /// attempt. While it is true, exceptions in the receive loop are swallowed without logging
        /// or an API.LogKibana report.
        /// </summary>
        private static bool _isCloseByClient;

        /// <summary>
        /// Starts Connect and ReceiveData on separate threads through SocketUtils.StartNewThread.
        /// ReceiveData only loops while _clientSocket is non-null and connected, so if
        /// ConnectToUserSocketServer has not succeeded by the time that thread first checks, the
        /// receive thread returns at once.
        /// </summary>
        public UserSocketClient(string userName)
        {
            SocketUtils.StartNewThread(Connect, true);
            SocketUtils.StartNewThread(ReceiveData, true);
        }

        /// <summary>
        /// Creates a fresh IPv4 TCP socket, starts an asynchronous connect to REALTIME_SOCKET_BASE
        /// on port 1032, and blocks the calling thread for at most 15000 ms (15 s). The result is
        /// just Connected after the wait, so a connect that has not finished within 15 s returns
        /// false. An exception while creating the socket or connecting is logged and also returns
        /// false.
        /// </summary>
        public bool ConnectToUserSocketServer()
        {
            try
            {
                _clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Clearing the flag means failures on this new connection are reported by the
                // receive loop again, even if the previous socket was closed through CloseSocket.
                _isCloseByClient = false;
                try
                {
                    // The boolean from WaitOne is not used; success is judged only by Connected on
                    // the following lines.
                    _clientSocket.BeginConnect(REALTIME_SOCKET_BASE, 1032, null, null)
                        .AsyncWaitHandle.WaitOne(15000, true);
                    Debug.LogError($"Is UserSocket Connected: {_clientSocket.Connected}");
                    return _clientSocket.Connected;
                }
                catch (Exception e)
                {
                    Debug.LogError("Err trying to connect to user socket server: " + e.Message);
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Connect error: " + e.Message);
                return false;
            }
        }
        
        /// <summary>
        /// Reads one message per iteration until the socket is null or disconnected, or until a
        /// message with group 0 or null Data arrives. An exception inside an iteration does not end
        /// the loop: it is reported unless the client closed the socket, and the while condition
        /// then decides whether to read again.
        /// </summary>
        private void ReceiveData()
        {
            while (_clientSocket?.Connected == true)
                try
                {
                    // Each call yields the text of one frame from SocketUtils.ReceivedData. A null
                    // or empty result is skipped, and the loop checks the socket again.
                    var receiveDataFromSocket = SocketUtils.ReceivedData(_clientSocket);
                    if (!string.IsNullOrEmpty(receiveDataFromSocket))
                    {
                        SocketMessage socketMessage = null;
                        // A frame that is not valid SocketMessage JSON is logged verbatim and
                        // dropped. socketMessage stays null, so nothing is dispatched for it.
                        try
                        {
                            socketMessage = JsonConvert.DeserializeObject<SocketMessage>(receiveDataFromSocket);
                        }
                        catch (Exception)
                        {
                            Debug.LogError(receiveDataFromSocket);
                        }
                        if (socketMessage != null)
                        {
                            var messageType = socketMessage.MessageGroup;
                            var data = socketMessage.Data;
                            // Group 0 or a missing Data payload is treated as fatal for this
                            // connection. An error popup is queued through StartExceptionAction,
                            // and break leaves the while loop, so this thread stops receiving even
                            // though the socket itself stays open.
                            if (messageType == 0 || data == null)
                            {
                                UnityMainThread.Instance.StartExceptionAction(() =>
                                {
                                    UnityMainThread.Instance.ShowErrorPopup(
                                        "Không thể kết nối đến máy chủ USERSOCKET TYPE 0");
                                });
                                break;
                            }

                            // Groups other than these four fall through silently. Each handler
                            // re-parses Data.ToString() as a SocketRequestMessage, so the string
                            // form of Data must be the inner envelope's JSON.
                            switch (socketMessage.MessageGroup)
                            {
                                case MessageGroup.CHAT:
                                    ReceiveChatData(socketMessage);
                                    break;
                                case MessageGroup.GAME:
                                    ReceiveGameData(socketMessage);
                                    break;
                                case MessageGroup.FRIEND:
                                    ReceiveFriendData(socketMessage);
                                    break;
                                case MessageGroup.CONNECT:
                                    ReceiveConnectData(socketMessage);;
                                    break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // CloseSocket sets _isCloseByClient before shutting the socket down, so the
                    // exception that a pending read raises during a deliberate close is neither
                    // logged nor reported. Any other failure is logged, and the exception is
                    // serialized to API.LogKibana from a queued action.
                    if (!_isCloseByClient)
                    {
                        UnityMainThread.Instance.StartAnAction(() =>
                        {
                            Debug.LogError("User Socket Receive Data Error: " + (e.Message).ToString());
                            API.LogKibana("USERSOCKET Exception", JsonConvert.SerializeObject(e));
                        });
                    }
                }
        }
        

        /// <summary>
        /// Parses a chat envelope and queues the display work for its ActionType; unknown chat
        /// actions are ignored. Every action except GLOBAL_CHAT refreshes PingChecker, so a stream
        /// of global chat alone never marks the link as alive.
        /// </summary>
        private void ReceiveChatData(SocketMessage socketMessage)
        {
            var messageResponse =
                JsonConvert.DeserializeObject<SocketRequestMessage<UserChatAction>>(socketMessage.Data.ToString());
            Debug.LogError("messageResponse.ActionType = " + messageResponse.ActionType.ToString());
            // NotifyConnected runs here on the receive thread, not inside a queued action.
            if (messageResponse.ActionType != UserChatAction.GLOBAL_CHAT) PingChecker.Instance.NotifyConnected();
            switch (messageResponse.ActionType)
            {
                case UserChatAction.GLOBAL_CHAT:
                    Debug.LogError("USERSOCKET GLOBAL_CHAT receive data from socket: " +
                                         "GLOBAL_CHAT " + messageResponse);
                    UnityMainThread.Instance.StartAnAction(()
                        =>
                    {
                        ChatReceiveBaseDTO mesageObjDto = null;
                        mesageObjDto = JsonConvert.DeserializeObject<GlobalChatReceiveDTO>(messageResponse.Data.ToString());
                     
                        // Global chat: a message with a null or empty Sender is dropped.
                        // NumberNotifyGlobal rises only for messages from other users
                        // (Utils.IsMine false), but the player's own messages are still stored and
                        // still raise ReceiveChatGlobal.
                        if (mesageObjDto != null)
                        {
                            if (!string.IsNullOrEmpty(mesageObjDto.Sender))
                            {
                                if (!global::Utils.IsMine(mesageObjDto.Sender))
                                {
                                    ChatData.Instance.NumberNotifyGlobal++;

                                }
                                ChatData.Instance.ReceiveGlobalMessage((GlobalChatReceiveDTO)mesageObjDto);
                                EventManager.Instance.Notify(EventName.ReceiveChatGlobal, mesageObjDto);
                            }
                           
                        }
                    });
                    break;
                case UserChatAction.FRIEND_CHAT:
                    Debug.LogError("USERSOCKET PRIVATE_CHAT receive data from socket: " +
                                         "PRIVATE_CHAT " + messageResponse);

                    UnityMainThread.Instance.StartAnAction(()
                        =>
                    {
                        // Private chat is neither stored in ChatData nor counted. Only messages
                        // from others raise ReceiveChatPrivate, so the player's own private
                        // messages coming back from the server are dropped here.
                        ChatReceiveBaseDTO mesageObjDto = null;
                     
                        mesageObjDto = JsonConvert.DeserializeObject<PrivateChatReceiveDTO>(messageResponse.Data.ToString());   
                        if (mesageObjDto != null)
                        {
                            if (!string.IsNullOrEmpty(mesageObjDto.Sender))
                            {
                                if (!global::Utils.IsMine(mesageObjDto.Sender))
                                {
                                    EventManager.Instance.Notify(EventName.ReceiveChatPrivate, mesageObjDto);
                                }
                              
                            }
                        }
                    });
                    break;
                case UserChatAction.ROOM_CHAT:
                    Debug.LogError("USERSOCKET CHAT_IN_GAME receive data from socket: " +
                                         "CHAT_IN_GAME " + messageResponse);
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        ChatReceiveBaseDTO mesageObjDto = null;
                        mesageObjDto = JsonConvert.DeserializeObject<ChatInRoomReceiveDTO>(messageResponse.Data.ToString());
                        
                        // Room chat follows the same rules as global chat. An empty Sender drops
                        // the message, NumberNotifyRoom counts only other users' messages, and
                        // every kept message is stored and announced with ReceiveChatRoom.
                        if (mesageObjDto != null)
                        {
                            if (!string.IsNullOrEmpty(mesageObjDto.Sender))
                            {
                                if (!global::Utils.IsMine(mesageObjDto.Sender))
                                {
                                    ChatData.Instance.NumberNotifyRoom++;

                                }

                                ChatData.Instance.ReceiveRoomMessage((ChatInRoomReceiveDTO)mesageObjDto);
                                EventManager.Instance.Notify(EventName.ReceiveChatRoom, mesageObjDto);
                            }
                        }
                    });
                    break;
                case UserChatAction.TEAM_CHAT:
                    Debug.LogError("USERSOCKET READY_TEAM receive data from socket: " +
                                         "CHAT_IN_TEAM " + messageResponse);
                    // Team chat is not parsed here. The whole envelope goes to
                    // ChatHandle.HandleRecvTeamMessage, and it is dropped if no ChatHandle
                    // instance exists when the queued action runs.
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (ChatHandle.Instance)
                            ChatHandle.Instance?.HandleRecvTeamMessage(messageResponse);
                    });
                    break;
            }
        }

        /// <summary>
        /// Parses a friend envelope. Each of the five handled actions passes the full envelope to
        /// the matching AddFriendMainHandle method. The action is discarded if that handler does
        /// not exist when the queued action runs, so friend events that arrive before the handler
        /// exists are lost.
        /// </summary>
        private void ReceiveFriendData(SocketMessage socketMessage)
        {
            var messageResponse =
                JsonConvert.DeserializeObject<SocketRequestMessage<UserFriendAction>>(socketMessage.Data.ToString());
            Debug.LogError("messageResponse.ActionType = " + messageResponse.ActionType.ToString());
            // Every friend action except REQUEST_INFO refreshes PingChecker. REQUEST_INFO has no
            // case below, so it is otherwise ignored.
            if (messageResponse.ActionType != UserFriendAction.REQUEST_INFO) PingChecker.Instance.NotifyConnected();
            switch (messageResponse.ActionType)
            {
                case UserFriendAction.NEW_FRIEND_REQUEST:
                    Debug.LogError("USERSOCKET NEW_FRIEND_REQUEST receive data from socket: " +
                                         "NEW_FRIEND_REQUEST" + socketMessage);
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (AddFriend.AddFriendMainHandle.Instance)
                            AddFriend.AddFriendMainHandle.Instance.HandleNewfriendRqEvent(messageResponse);
                    });
                    break;
                
                case UserFriendAction.ACCEPT_FRIEND_REQUEST:
                    Debug.LogError("USERSOCKET READY_TEAM receive data from socket: " +
                                         "ACCEPT_FRIEND_REQUEST" + socketMessage);
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (AddFriend.AddFriendMainHandle.Instance)
                            AddFriend.AddFriendMainHandle.Instance.HandleAcceptAddFriendRqEvent(messageResponse);
                    });
                    break;
                
                case UserFriendAction.UN_FRIEND:
                    Debug.LogError("USERSOCKET READY_TEAM receive data from socket: " +
                                         "UN_FRIEND " + socketMessage);
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (AddFriend.AddFriendMainHandle.Instance)
                            AddFriend.AddFriendMainHandle.Instance.HandleUnfriendEvent(messageResponse);
                    });
                    break;
                
                case UserFriendAction.DECLINE_FRIEND_REQUEST:
                    Debug.LogError("USERSOCKET READY_TEAM receive data from socket: " +
                                         "DECLINE_FRIEND_REQUEST " + socketMessage);
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (AddFriend.AddFriendMainHandle.Instance)
                            AddFriend.AddFriendMainHandle.Instance.HandleDeclineAddFriendRqEvent(messageResponse);
                    });
                    break;
                
                case UserFriendAction.CANCEL_FRIEND_REQUEST:
                    Debug.LogError("USERSOCKET READY_TEAM receive data from socket: " +
                                         "CANCEL_FRIEND_REQUEST " + socketMessage);
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (AddFriend.AddFriendMainHandle.Instance)
                            AddFriend.AddFriendMainHandle.Instance.HandleCancelAddFriendRqEvent(messageResponse);
                    });
                    break;
            }
        }

        /// <summary>
        /// Parses a game-room envelope and routes it by ActionType and, for most actions, by game
        /// type. Sailing actions usually go to SailingGame when that object exists and to
        /// SailingData otherwise. Typing and MathBattle share MathBattleGameCollectData or
        /// MathBattleGame, so those two game types behave the same throughout.
        /// </summary>
        private void ReceiveGameData(SocketMessage socketMessage)
        {
            var messageResponse =
                JsonConvert.DeserializeObject<SocketRequestMessage<UserGameAction>>(socketMessage.Data.ToString());
            Debug.LogError("USERSOCKET -----type------- " + messageResponse.ActionType.ToString());
            // QUICK_JOIN is the only game action that does not refresh PingChecker.
            if (messageResponse.ActionType != UserGameAction.QUICK_JOIN)
                PingChecker.Instance.NotifyConnected();
            switch (messageResponse.ActionType)
            {
                case UserGameAction.MEMBER_JOINED_ROOM:
                    Debug.LogError("USERSOCKET MEMBER_JOINED_ROOMS receive data from socket " +
                                         messageResponse.Data.ToString());

                    // Unlike the other cases, these room fields are written directly on the
                    // receive thread, before any queued action runs. The room id, region and game
                    // type stored here are what SendLeaveRoomRequest and the later cases that
                    // switch on RoomData.GameType rely on.
                    var joinRoomResponse =
                        JsonConvert.DeserializeObject<JoinRoomResponse>(messageResponse.Data.ToString());
                    RoomOptionParam.Instance.roomId = joinRoomResponse.RoomInfo.RoomId;
                    RoomOptionParam.Instance.roomName = joinRoomResponse.RoomInfo.RoomName;
                    RoomData.Instance.GameType = joinRoomResponse.RoomInfo.GameType;
                    RoomOptionParam.Instance.regionId = joinRoomResponse.RoomInfo.RegionId;

                    // Dispatch uses the top-level joinRoomResponse.GameType, not the
                    // RoomInfo.GameType stored above. For Sailing, HandleJoinRoomResponse runs
                    // while no SailingGame exists and HandleOtherJoinRoomResponse runs once it
                    // does.
                    switch (joinRoomResponse.GameType)
                    {
                        case GameType.SailingGame:
                            UnityMainThread.Instance.StartAnAction(() =>
                            {
                                if (!SailingGame.Instance)
                                    SailingData.Instance.HandleJoinRoomResponse(messageResponse);
                                else
                                    SailingData.Instance.HandleOtherJoinRoomResponse(messageResponse);
                            });
                            break;
                        case GameType.TypingGame:
                        case GameType.MathBattleGame:
                            UnityMainThread.Instance.StartAnAction(() =>
                            {
                                MathBattleGameCollectData.Instance.HandleJoinRoomResponse(messageResponse);
                            });
                            break;
                    }

                    break;
                case UserGameAction.MEMBER_LEFT_ROOM:
                    Debug.LogError("USERSOCKET MEMBER_LEFT_ROOMS receive data from socket: " +
                                         messageResponse.Data.ToString());
                    // Leave routing reads RoomData.GameType, which was set by the last
                    // MEMBER_JOINED_ROOM or by a confirmed reconnect, and not by any field of this
                    // message.
                    switch (RoomData.Instance.GameType)
                    {
                        case GameType.SailingGame:
                            UnityMainThread.Instance.StartAnAction(() =>

                            {
                                if (SailingGame.Instance)
                                    SailingGame.Instance.HandleLeaveRoomResponse(messageResponse);
                                else
                                    SailingData.Instance.HandleLeaveRoomResponse(messageResponse);
                            }
                            );
                            break;
                        case GameType.TypingGame:
                        case GameType.MathBattleGame:
                            UnityMainThread.Instance.StartAnAction(() =>

                            {
                                MathBattleGameCollectData.Instance.HandleLeaveRoomResponse(messageResponse);
                            });
                            break;
                    }

                    break;
                // The team actions below assume Sailing and never check RoomData.GameType.
                // REJECT_JOIN_TEAM and INVITE_JOIN_TEAM are dropped when no SailingGame exists,
                // while the other team actions fall back to SailingData.
                case UserGameAction.MEMBER_JOINED_TEAM:
                    Debug.LogError("USERSOCKET MEMBER_JOINED_TEAMS receive data from socket: " +
                                         messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (SailingGame.Instance)
                            SailingGame.Instance.HandleJoinTeamResponse(messageResponse);
                        else
                            SailingData.Instance.HandleJoinTeamResponse(messageResponse);
                    });

                    break;
                case UserGameAction.MEMBER_LEFT_TEAM:
                    Debug.LogError("USERSOCKET MEMBER_LEFT_TEAMS receive data from socket: " +
                                         messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (SailingGame.Instance)
                            SailingGame.Instance.HandleLeaveTeamResponse(messageResponse);

                        else
                            SailingData.Instance.HandleLeaveTeamResponse(messageResponse);
                    });
                    break;
                case UserGameAction.REJECT_JOIN_TEAM:
                    Debug.LogError("USERSOCKET REJECT_JOIN_TEAM receive data from socket: " +
                                         messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (SailingGame.Instance)
                            SailingGame.Instance.RejectJoinTeamResponse(messageResponse);
                    });
                    break;
                case UserGameAction.INVITE_CAPTAIN:
                    Debug.LogError("USERSOCKET INVITE_CAPTAIN receive data from socket: " +
                                         messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (SailingGame.Instance)
                            SailingGame.Instance.HandleSwapCaptain(messageResponse);
                        else
                            SailingData.Instance.HandleSwapCaptain(messageResponse);
                    });
                    break;
                case UserGameAction.INVITE_JOIN_TEAM:
                    Debug.LogError("USERSOCKET INVITE_TEAM receive data from socket: " +
                                         messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (SailingGame.Instance)
                            SailingGame.Instance.HandleInviteTeamResponse(messageResponse);
                    });
                    break;
                case UserGameAction.ANNOUNCE_PORT_GAME:
                    Debug.LogError("USERSOCKET ANNOUNCE_PORT_GAME receive data from socket: " +
                                         messageResponse.Data.ToString());
                    // The envelope goes to MathBattleGame or SailingData according to the stored
                    // game type. Any other game type is ignored.
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        switch (RoomData.Instance.GameType)
                        {
                            case GameType.TypingGame:
                            case GameType.MathBattleGame:
                                MathBattleGame.Instance.HandleConnectMathBattleSocket(messageResponse);
                                break;
                            case GameType.SailingGame:
                                SailingData.Instance.HandleConnectSailingSocket(messageResponse);
                                break;
                        }


                    });
                    break;
                case UserGameAction.START_GAME_FAIL:
                    Debug.LogError("USERSOCKET START_GAME_FAIL receive data from socket: " +
                                         messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        // A failed start reaches MathBattleGame.HandleStartGameFail only for
                        // Typing and MathBattle.
                        switch (RoomData.Instance.GameType)
                        {
                            case GameType.TypingGame:
                            case GameType.MathBattleGame:
                                MathBattleGame.Instance.HandleStartGameFail(messageResponse);
                                break;
                            case GameType.SailingGame:
                                break;
                        }
                    });
                    break;
                case UserGameAction.READY_PLAY_GAME:
                    Debug.LogError("USERSOCKET READY_PLAY_GAME receive data from socket: " +
                                         messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        switch (RoomData.Instance.GameType)
                        {
                            case GameType.SailingGame:
                                if (SailingGame.Instance)
                                    SailingGame.Instance.HandleChangeReadyResponse(messageResponse);
                                else
                                    SailingData.Instance.HandleChangeReadyResponse(messageResponse);
                                break;
                            case GameType.TypingGame:
                            case GameType.MathBattleGame:
                                MathBattleGameCollectData.Instance.HandleChangeReadyResponse(messageResponse);
                                break;
                        }
                    });
                    break;
                // Acted on only for Typing and MathBattle. There, HandleQuickJoinResponse hides
                // the loading panel and shows the message from the server.
                case UserGameAction.QUICK_JOIN:
                    Debug.LogError("USERSOCKET QUICK_JOIN receive data from socket: " +
                                         messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        switch (RoomData.Instance.GameType)
                        {
                            case GameType.TypingGame:
                            case GameType.MathBattleGame:
                                HandleQuickJoinResponse(messageResponse);
                                break;
                        }
                    });
                    break;
                
                case UserGameAction.REQUEST_LIST_FRIEND:
                    // The friend-list reply is routed by the stored game type to SailingGame or
                    // MathBattleGame.
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        switch (RoomData.Instance.GameType)
                        {
                            case GameType.SailingGame:
                                SailingGame.Instance.HandleGetListFriendResponse(messageResponse);

                                break;
                            case GameType.TypingGame:
                            case GameType.MathBattleGame:
                                MathBattleGame.Instance.HandleGetListFriendResponse(messageResponse);
                                break;
                        }
                    });


                    Debug.LogError("REQUEST_FRIEND");
                    break;
                // Room invitations go to HandleInviteRoomResponse whatever the game type. That
                // method is async void, so this queued action returns as soon as the method first
                // awaits.
                case UserGameAction.INVITE_JOIN_ROOM:
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        HandleInviteRoomResponse(messageResponse);
                    }
                    );


                    Debug.LogError("INVITED_JOIN_ROOM");
                    break;
                case UserGameAction.RESULT_INVITE:
                    // Here the game type is read on the receive thread, and only the chosen call
                    // is queued.
                    switch (RoomData.Instance.GameType)
                    {
                        case GameType.SailingGame:
                            UnityMainThread.Instance.StartAnAction(() =>
                            {
                                SailingGame.Instance.HandleInviteRoomResultResponse(messageResponse);
                            });
                            break;
                        case GameType.TypingGame:
                        case GameType.MathBattleGame:
                            UnityMainThread.Instance.StartAnAction(() =>
                            {
                                MathBattleGame.Instance.HandleInviteRoomResultResponse(messageResponse);
                            });
                            
                            break;
                    }


                    Debug.LogError("RESULT_INVITE");
                    break;
                
                // Data carries a bare numeric result code, which HandleRejectJoinRoom parses.
                case UserGameAction.REJECT_JOIN_ROOM:
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        HandleRejectJoinRoom(messageResponse);
                    });


                    Debug.LogError("REJECT_JOIN_ROOM");
                    break;
            }
        }

        /// <summary>
        /// Parses a connection-level envelope. Unlike the chat, friend and game handlers, only PING
        /// refreshes PingChecker here; the other connect actions do not.
        /// </summary>
        private void ReceiveConnectData(SocketMessage socketMessage)
        {
            var messageResponse =
                JsonConvert.DeserializeObject<SocketRequestMessage<UserConnectAction>>(socketMessage.Data.ToString());
            // PING is handled before the switch and has no case of its own, so it only logs and
            // refreshes PingChecker.
            if (messageResponse.ActionType == UserConnectAction.PING)
            {
                Debug.LogError("PING success");
                PingChecker.Instance.NotifyConnected();
            }
            switch (messageResponse.ActionType)
            {   
                case UserConnectAction.JOIN_MAIN_SCREEN:
                     UnityMainThread.Instance.StartAnAction(() =>
                     {
                         // The reply lists the users already in the map. Login.IsReceivedSocket is
                         // raised once that list has been passed to HandlePlayersJoinMainScreen.
                         var playersData =
                            JsonConvert.DeserializeObject<JoinMainScreenRespone>(messageResponse.Data
                                .ToString());

                        Debug.LogError("USERSOCKET JOIN_MAIN_SCREEN receive data from socket " + playersData.ListUserInMap.Count + " data: " + messageResponse.Data.ToString());

                        HandlePlayersJoinMainScreen(playersData);
                        Login.Instance.IsReceivedSocket = true;
                    });
                  break;
                case UserConnectAction.LEAVE_MAIN_SCREEN:
                    Debug.LogError("USERSOCKET LEAVE_MAIN_SCREEN receive data from socket " +
                                         messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        var playerLeave =
                            JsonConvert.DeserializeObject<LeaveMainScreenResponse>(messageResponse.Data
                                .ToString());
                        HandlePlayerLeaveMainScreen(playerLeave.UserName);
                    });
                    break;
                case UserConnectAction.UPDATE_EQUIPMENT:
                    Debug.LogError("USERSOCKET UPDATE_EQUIPMENT receive data from socket " +
                                         messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        // Equipment changes are applied to LobbyRoomManager when it exists, and to
                        // the SyncData copy in every case.
                        var character =
                            JsonConvert.DeserializeObject<UpdateCharacterEquipment>(messageResponse.Data.ToString());
                        
                        if (LobbyRoomManager.Instance)
                        {
                            LobbyRoomManager.Instance.UpdateSkinPlayer(character);
                        }

                        HandleUpdateSkin(character);
                    });
                    break;
                case UserConnectAction.UPDATE_USER_INFO:
                    Debug.LogError("USERSOCKET UPDATE_USER_INFO receive data from socket " +
                                        messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        // The whole DTO goes to LobbyRoomManager when it exists, but
                        // HandleUpdateCharacterInfo copies only Level into the SyncData cache.
                        var characterInfo =
                            JsonConvert.DeserializeObject<UpdateCharacterInfoDTO>(messageResponse.Data.ToString());
                        
                        if (LobbyRoomManager.Instance)
                        {
                            LobbyRoomManager.Instance.UpdateCharacterInfo(characterInfo);
                        }

                        HandleUpdateCharacterInfo(characterInfo);
                    });
                    break;
                case UserConnectAction.NEW_PLAYER:
                    // Parsed on the receive thread. The queued action adds the user only when
                    // PlayerName is non-null and SyncData exists; otherwise the event is dropped.
                    var user =
                        JsonConvert.DeserializeObject<UserInMap>(messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        Debug.LogError("USERSOCKET NEW_PLAYER: " + user.PlayerName);

                        if (user.PlayerName != null && SyncData.Instance)
                        {
                            SyncData.Instance.AddPlayer(user);
                        }
                    });
                    break;
                
                // The reconnect offer waits for the lobby before asking the player; see
                // HandleReconnect.
                case UserConnectAction.RECONNECT:
                    Debug.LogError("USERSOCKET RECONNECT receive data from socket " +
                                        messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        HandleReconnect(messageResponse);
                    });
                    break;
                // Another session took this account; all sockets are closed before the notice
                // appears.
                case UserConnectAction.ANOTHER_LOGIN:
                    Debug.LogError("USERSOCKET ANOTHER_LOGIN receive data from socket " +
                                   messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        HandleAnotherLogin(messageResponse);
                    });
                    break;
                // OUT_ROOM_GAME and NOT_READY both close the current game's socket and send the
                // player back through that game's OnClickConfirm.
                case UserConnectAction.OUT_ROOM_GAME:
                    Debug.LogError("USERSOCKET OUT_ROOM_GAME receive data from socket " +
                                   messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        HandleOutRoomGame(messageResponse);
                    });
                    break;
                case UserConnectAction.NOT_READY:
                    Debug.LogError("USERSOCKET NOT_READY receive data from socket " +
                                        messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        HandleKickPlayerNotReady(messageResponse);
                    });
                    break;
                // CHECK_CONNECT and APPLICATION_QUIT are accepted and ignored.
                case UserConnectAction.CHECK_CONNECT:
                 
                    break;
                case UserConnectAction.APPLICATION_QUIT:
                    break;
            }
        }

        /// <summary>
        /// Static, so it can be called without an instance. The flag is raised before Shutdown so
        /// that the receive thread's failing read is treated as a deliberate close.
        /// </summary>
        public static void CloseSocket()
        {
            try
            {
                if (_clientSocket != null)
                {
                    _isCloseByClient = true;
                    _clientSocket.Shutdown(SocketShutdown.Both);
                    _clientSocket.Close();
                    _clientSocket.Dispose();
                    Debug.LogError("Close Usersocket socket!");
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }

            // Cleared even when shutdown throws, which makes the receive loop's condition false
            // and leaves the Send methods with a null socket.
            _clientSocket = null;
        }

        /// <summary>
        /// Does not touch the socket. It only queues clearing PingChecker.IsStopPing; the
        /// connection itself is made by ConnectToUserSocketServer.
        /// </summary>
        public void Connect()
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                PingChecker.Instance.IsStopPing = false;
            });
        }

        /// <summary>
        /// Handles an incoming room invitation. In the main scene it becomes a Notice invite entry;
        /// anywhere else it is refused at once with SendResultInviteRoomRequest, passing false for
        /// both result and isCheckLobby.
        /// </summary>
        public async void HandleInviteRoomResponse(SocketRequestMessage<UserGameAction> messageObj)
        {
            // Polls every 100 ms only while both hold: the main scene is loading and no
            // LobbyRoomManager exists. If either ends, the method continues. Example: with status
            // IS_LEAVING_MAIN_SCENE there is no wait and the invite is refused at once.
            while (Config.Instance.SceneStatus == SceneStatus.IS_LOADING_MAIN_SCENE
                    && !LobbyRoomManager.Instance)
            {
                await Task.Delay(100);

            }
            Debug.LogError("EDG HandleInviteRoomResponse data: " + messageObj.Data.ToString());
            var dataResponse =
                JsonConvert.DeserializeObject<InviteRoomResponse>(messageObj.Data.ToString());
            

            //Chưa đăng nhập thì trả lời là cancel luôn :D
            if (Config.Instance.SceneStatus != SceneStatus.IN_MAIN_SCENE)
            {
                // The refusal identifies this player by UserInfo.displayName and UserData.data.id,
                // and echoes back the inviter's UserIdSend and the room id.
                SendResultInviteRoomRequest(dataResponse.RoomId, false, dataResponse.UserIdSend,
                    Config.Instance.UserInfo.displayName,
                    Config.Instance.UserData.data.id, false);
            }
            else
            {
                Notice.Instance.AddInviteNotice(dataResponse);
                
            }
            
        }

        /// <summary>
        /// With a LobbyRoomManager present, the whole list goes to InitPlayer and SyncData is left
        /// unchanged. Otherwise the list is merged into SyncData.ListPlayerInMap by PlayerName:
        /// unknown names are appended and known names have their entry replaced at the same index.
        /// </summary>
        public void HandlePlayersJoinMainScreen(JoinMainScreenRespone playersData)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                if (LobbyRoomManager.Instance)
                {
                    LobbyRoomManager.Instance.InitPlayer(playersData.ListUserInMap);

                }
                else
                {
                    // Lists the cached names before the merge, for the log only.
                    string debugmess = "Users in map joinscreen: ";
                    foreach (var userCheckInSyncData in SyncData.Instance.ListPlayerInMap)
                    {
                        debugmess += " --- " + userCheckInSyncData.PlayerName;
                    }
                    Debug.LogError(debugmess);
                    foreach (var user in playersData.ListUserInMap) {
                     
                        // Example: cache [A, B] and incoming [B2 named B, C] give [A, B2, C].
                        // Names missing from the reply stay in the cache.
                        if (!SyncData.Instance.ListPlayerInMap.Select(x => x.PlayerName).Contains(user.PlayerName)) {
                            SyncData.Instance.ListPlayerInMap.Add(user);
                        }
                        else
                        {
                            // FirstOrDefault finds only the first entry with this name, so if the
                            // cache already holds duplicate names only that entry is replaced.
                            UserInMap userInMap =
                                SyncData.Instance.ListPlayerInMap.FirstOrDefault(x => x.PlayerName.Equals(user.PlayerName));
                            if (userInMap != null)
                            {
                                int index = SyncData.Instance.ListPlayerInMap.IndexOf(userInMap);
                                SyncData.Instance.ListPlayerInMap[index] = user;
                            }
                        }
                     
                    }
                }


                
            });
        }

        /// <summary>
        /// Removes the player from SyncData on every call, and from LobbyRoomManager only when it
        /// exists.
        /// </summary>
        public void HandlePlayerLeaveMainScreen(string playerName)
        {
            Debug.LogError("EDG Player: " + playerName + " leave game");
            UnityMainThread.Instance.StartAnAction(() =>
            {
                SyncData.Instance.RemovePlayer(playerName);

                if (LobbyRoomManager.Instance)
                {
                    LobbyRoomManager.Instance.DeletePlayer(playerName);
                }
            });
        }


        /// <summary>
        /// Shows the reason a room join was refused and, for room-availability codes, refreshes the
        /// room list so the player can choose another room.
        /// </summary>
        private void HandleRejectJoinRoom(SocketRequestMessage<UserGameAction> messageObj)
        {
            try
            {
                // Data.ToString() must be the decimal text of a MessageCodeGameEnum value. Text
                // such as "abc" throws FormatException, which is caught below, so no notice
                // appears.
                var resultCode = (MessageCodeGameEnum)Convert.ToInt32(messageObj.Data.ToString());
                switch (resultCode)
                {
                    // For these three codes, LoadingManager.Show is called with false and a fresh
                    // room list is requested for MathBattleGame or TypingGame. Sailing gets no
                    // refresh.
                    case MessageCodeGameEnum.FULL_ROOM:
                    case MessageCodeGameEnum.ROOM_NOT_OPEN:
                    case MessageCodeGameEnum.CANNOT_JOIN_ROOM:
                        LoadingManager.Instance.Show(false, null, null, 5);
                        switch (RoomData.Instance.GameType)
                        {
                            case GameType.MathBattleGame:
                                API.GetListRoom("MathBattleGame");
                                break;
                            case GameType.TypingGame:
                                API.GetListRoom("TypingGame");
                                break;
                        }

                        break;
                }

                // Every parsed code is shown, including the three above and any code that has no
                // case.
                MessageCodeGame.ShowNoty(resultCode);
            }
            catch (FormatException e)
            {
                Debug.LogError("Input string is not a sequence of digits.");
            }
        }

        /// <summary>
        /// Offers to return the player to a running match once the lobby exists. The response is
        /// parsed only when the player confirms; closing the notice does nothing.
        /// </summary>
        private async void HandleReconnect(SocketRequestMessage<UserConnectAction> messageObj)
        {
            Debug.LogError("EDG HandleReconnect data: " + messageObj.Data.ToString());
            // Polls every 100 ms until a LobbyRoomManager exists; there is no time limit on this
            // wait.
            while (!LobbyRoomManager.Instance)
            {
                await Task.Delay(100);
            }
            Notice.Instance.Show(
                           "Thông báo",
                           "Bạn đang trong một trận đấu",
                           "Đến",
                           "Đóng",
                           () =>
                           {
                               // For Typing and MathBattle, host, port, room owner and room name
                               // are stored in MathBattleGameCollectData with IsReconnect set.
                               // RoomData.GameType is restored so that later routing by game type
                               // works.
                               var dataRespone = JsonConvert.DeserializeObject<ReconnectResponseDto>(messageObj.Data.ToString());
                               var room = new RoomGame();
                               room.roomId = dataRespone.RoomId;
                               room.password = dataRespone.Password;
                               RoomOptionParam.Instance.roomId = dataRespone.RoomId;
                               switch (dataRespone.GameType)
                               {
                                   case GameType.TypingGame:
                                   case GameType.MathBattleGame:
                                       MathBattleGameCollectData.Instance.IsReconnect = true;
                                       MathBattleGameCollectData.Instance.MathBattle_PORT = dataRespone.Port;
                                       MathBattleGameCollectData.Instance.MathBattle_URL = dataRespone.Host;
                                       MathBattleGameCollectData.Instance.KeyPlayerDisplayName = dataRespone.RoomOwner;
                                       MathBattleGameCollectData.Instance.RoomName = dataRespone.RoomName;
                                       RoomData.Instance.GameType = dataRespone.GameType;
                                       break;
                               }
                               // Marking the scene as leaving before the load means
                               // HandleInviteRoomResponse refuses invites from this point. For
                               // Typing and MathBattle alike, the scene named MathBattleGame is
                               // loaded in Single mode and then SendLeaveMainScreen is sent, which
                               // also saves the player's position when MyPlayer is set.
                               MainGame.Instance?.ShowWaitingPanel();
                               Config.Instance.SceneStatus = SceneStatus.IS_LEAVING_MAIN_SCENE;
                               switch (dataRespone.GameType)
                               {
                                   case GameType.TypingGame:
                                   case GameType.MathBattleGame:
                                       RoomOptionParam.Instance.isMasterClientViewer = dataRespone.IsViewer;
                                       SceneBase.Instance
                                           .LoadScene("MathBattleGame", LoadSceneMode.Single, true);
                                       SendLeaveMainScreen();
                                       break;
                                   case GameType.SailingGame:

                                       break;
                               }
                           },
                           () =>
                           {
                           },
                           false
                        );
        }

        /// <summary>
        /// Called only from the QUICK_JOIN case for Typing and MathBattle. It hides the loading
        /// panel and shows the server's Message text in a notice with an empty first button label.
        /// No room state changes here.
        /// </summary>
        public void HandleQuickJoinResponse(SocketRequestMessage<UserGameAction> messageObj)
        {
            //Ẩn panel loading
            LoadingManager.Instance.Hide();

            var dataResponse =
                JsonConvert.DeserializeObject<QuickJoinRoomResponse>(messageObj.Data.ToString());

            
            Notice.Instance.Show("Thông báo", dataResponse.Message, "", "Đóng", null, null, true);
            
            
        }


        /// <summary>
        /// Called when the server reports another login on this account.
        /// </summary>
        private void HandleAnotherLogin(SocketRequestMessage<UserConnectAction> messageObj)
        {
            Debug.LogError("EDG HandleAnotherLogin data: " + messageObj.Data.ToString());

            // Every socket is closed before the notice is shown, not only after the player presses
            // the button.
            UnityMainThread.CloseAllSockets();
            
            Notice.Instance.Show(
                           "Thông báo",
                           "Đã có người khác truy cập vào tài khoản,vui lòng đăng xuất và sử dụng tài khoản khác",
                           "", "Thoát",
                           null,
                           () =>
                           {
                               // Leaving deletes the stored "UserData" PlayerPrefs entry before
                               // returning to login.
                               PlayerPrefs.DeleteKey("UserData");
                               UnityMainThread.Instance.ReturnToLogin();
                           },
                           true);
        }

        /// <summary>
        /// Closes only the socket of the current game type and leaves this user socket open. It
        /// then tells the player they were removed for not being ready.
        /// </summary>
        private void HandleKickPlayerNotReady(SocketRequestMessage<UserConnectAction> messageObj)
        {
            Debug.LogError("EDG HandleKickPlayerNotReady data: " + messageObj.Data.ToString());
            
            switch (RoomData.Instance.GameType)
            {
                case GameType.TypingGame:
                case GameType.MathBattleGame:
                    MathBattleSocketClient.CloseSocket();
                    break;
                case GameType.SailingGame:
                    SailingSocketClient.CloseSocket();
                    break;
            }
            
            Notice.Instance.Show(
                           "Thông báo",
                           "Bạn được mời ra khỏi phòng do chưa sẵn sàng.",
                           "",
                           "Về sảnh",
                           null,
                           () =>
                           {
                               // RoomData.GameType is read again when the button is pressed, not
                               // captured when the notice opens.
                               switch (RoomData.Instance.GameType)
                               {
                                   case GameType.TypingGame:
                                   case GameType.MathBattleGame:
                                       MathBattleGame.Instance.OnClickConfirm();
                                       break;
                                   case GameType.SailingGame:
                                       SailingGame.Instance.OnClickConfirm();
                                       break;
                               }
                           },
                           true);
        }
        
        /// <summary>
        /// Same flow as HandleKickPlayerNotReady, but with a lost-connection message: close the
        /// current game's socket, then confirm through that game's OnClickConfirm.
        /// </summary>
        private void HandleOutRoomGame(SocketRequestMessage<UserConnectAction> messageObj)
        {
            Debug.LogError("EDG HandleOutRoomGame data: " + messageObj.Data.ToString());
            
            switch (RoomData.Instance.GameType)
            {
                case GameType.TypingGame:
                case GameType.MathBattleGame:
                    MathBattleSocketClient.CloseSocket();
                    break;
                case GameType.SailingGame:
                    SailingSocketClient.CloseSocket();
                    break;
            }
            
            Notice.Instance.Show(
                "Thông báo",
                "Bạn đã mất kết nối tới trò chơi",
                "",
                "Về sảnh",
                null,
                () =>
                {
                    switch (RoomData.Instance.GameType)
                    {
                        case GameType.TypingGame:
                        case GameType.MathBattleGame:
                            MathBattleGame.Instance.OnClickConfirm();
                            break;
                        case GameType.SailingGame:
                            SailingGame.Instance.OnClickConfirm();
                            break;
                    }
                },
                true);
        }

        /// <summary>
        /// Updates CharacterEquipments of every cached player whose PlayerName equals DisplayName
        /// once both are upper-cased, so "abc" matches "ABC". The loop has no break, so all entries
        /// with a matching name are updated.
        /// </summary>
        private void HandleUpdateSkin(UpdateCharacterEquipment data)
        {
            var characterEquipment = data;

            if(SyncData.Instance.ListPlayerInMap.Count != 0)
            {
                for (int i = 0; i < SyncData.Instance.ListPlayerInMap.Count; i++)
                {
                    if (SyncData.Instance.ListPlayerInMap[i].PlayerName.ToUpper().Equals
                        (characterEquipment.DisplayName.ToUpper()))
                    {
                        SyncData.Instance.ListPlayerInMap[i].CharacterEquipments = characterEquipment.CharacterEquipments;
                    }
                }
            }
        }

        /// <summary>
        /// Matches by UserId with an exact Equals and copies only Level. The equipment and name
        /// fields the DTO can also carry are not applied here.
        /// </summary>
        private void HandleUpdateCharacterInfo(UpdateCharacterInfoDTO data)
        {
            if (SyncData.Instance.ListPlayerInMap.Count != 0)
            {
                for (int i = 0; i < SyncData.Instance.ListPlayerInMap.Count; i++)
                {
                    if (SyncData.Instance.ListPlayerInMap[i].UserId.Equals
                       (data.UserId))
                    {
                        SyncData.Instance.ListPlayerInMap[i].Level
                            = data.Level;
                    }
                }
            }
        }


        /// <summary>
        /// Sends a LOGIN on the CONNECT group with the access token, map id, level, display name,
        /// current skins and the given spawn position. CharacterIndex is read from PlayerPrefs
        /// under the user name key and is 0 when no such key exists, since PlayerPrefs.GetInt
        /// defaults to 0.
        /// </summary>
        public static void SendLoginRequest(double posX, double posY, double posZ)
        {
            //Tạo LoginRequest
            var loginRequest = new LoginRequest
            {
                access_token = Config.Instance.UserData.data.access_token,
                CharacterIndex = PlayerPrefs.GetInt(Config.Instance.UserData.data.userName),
                Level = Config.Instance.UserInfo.level,
                MapId = Config._instance.MapId.ToString(),
                CharacterEquipments = SkinManager.Instance.SkinUsers,
                PlayerPositionX = posX,
                PlayerPositionY = posY,
                PlayerPositionZ = posZ,
                DisplayName = Config.Instance.UserInfo.displayName
            };

            //Tạo 1 SocketRequestMessage
            var socketRequestMessage = new SocketRequestMessage<UserConnectAction>
            {
                ActionType = UserConnectAction.LOGIN,
                Data = loginRequest
            };

            //Tạo socketMessage
            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.CONNECT,
                Data = socketRequestMessage
            };

            //Gửi socketMessage lên socket
            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);

            // Unlike most Send methods, this log shows only the display name, so the access token
            // stays out of the log.
            Debug.LogError(
                "EDG SEND SendLoginRequest " + loginRequest.DisplayName);
        }
        
        /// <summary>
        /// Sends APPLICATION_QUIT on the CONNECT group. Data is left unset in the request.
        /// </summary>
        public static void SendApplicationQuit()
        {
            //Tạo 1 SocketRequestMessage
            var socketRequestMessage = new SocketRequestMessage<UserConnectAction>
            {
                ActionType = UserConnectAction.APPLICATION_QUIT
            };

            //Tạo socketMessage
            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.CONNECT,
                Data = socketRequestMessage
            };

            //Gửi socketMessage lên socket
            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);

            Debug.LogError(
                "EDG SEND SendApplicationQuit" + JsonConvert.SerializeObject(socketMessage));
        }
        
        /// <summary>
        /// Sends the id, display name, level and current skins. An incoming UPDATE_USER_INFO is
        /// applied in full by LobbyRoomManager, but only its Level reaches the SyncData cache.
        /// </summary>
        public static void SendUpdateUserInfo()
        {
            //Tạo UpdateCharacterInfoDTO
            var updateCharacterInfo = new UpdateCharacterInfoDTO
            {
                UserId = Config.Instance.UserInfo.id,
                PlayerName = Config.Instance.UserInfo.displayName,
                Level = Config.Instance.UserInfo.level,
                CharacterEquipments = SkinManager.Instance.SkinUsers,
            };

            //Tạo 1 SocketRequestMessage
            var socketRequestMessage = new SocketRequestMessage<UserConnectAction>
            {
                ActionType = UserConnectAction.UPDATE_USER_INFO,
                Data = updateCharacterInfo
            };

            //Tạo socketMessage
            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.CONNECT,
                Data = socketRequestMessage
            };

            //Gửi socketMessage lên socket
            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);

            Debug.LogError(
                "EDG SEND SendUpdateUserInfo" + JsonConvert.SerializeObject(socketMessage));
        }

        /// <summary>
        /// The request object is empty. An incoming JOIN_MAIN_SCREEN message is what fills the
        /// player cache and raises Login.IsReceivedSocket.
        /// </summary>
        public static void SendJoinMainScreen()
        {
            var joinMainScreenRequest = new JoinMainScreenRequest();

            var socketRequestMessage = new SocketRequestMessage<UserConnectAction>
            {
                ActionType = UserConnectAction.JOIN_MAIN_SCREEN,
                Data = joinMainScreenRequest
            };

            //Tạo socketMessage
            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.CONNECT,
                Data = socketRequestMessage
            };

            //Gửi socketMessage lên socket
            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);

            Debug.LogError(
                "EDG SEND SendJoinMainScreen" + JsonConvert.SerializeObject(socketMessage));
        }

        /// <summary>
        /// Sends the leave message first. Then, when MyPlayer is set, it copies the player's world
        /// position into Config.SpawnerPlace and hands it to PlayerPositionSave to store. Without
        /// MyPlayer, only the message goes out.
        /// </summary>
        public static void SendLeaveMainScreen()
        {
            var leaveMainScreenRequest = new LeaveMainScreenRequest();

            var socketRequestMessage = new SocketRequestMessage<UserConnectAction>
            {
                ActionType = UserConnectAction.LEAVE_MAIN_SCREEN,
                Data = leaveMainScreenRequest
            };

            //Tạo socketMessage
            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.CONNECT,
                Data = socketRequestMessage
            };

            //Gửi socketMessage lên socket
            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);

            if (Config.Instance.MyPlayer != null)
            {
                Config.Instance.SpawnerPlace = Config.Instance.MyPlayer.gameObject.transform.position;

                PlayerPositionSave.Instance.GetPlayerPosition(Config.Instance.MyPlayer.gameObject.transform.position);

                PlayerPositionSave.Instance.SavePlayerPosition();
            }

            Debug.LogError(
                "EDG SEND SendLeaveMainScreen" + JsonConvert.SerializeObject(socketMessage));
        }

        /// <summary>
        /// Incoming UPDATE_EQUIPMENT messages are matched in HandleUpdateSkin by DisplayName,
        /// ignoring case. The display name sent here is therefore what identifies this player
        /// there, while UserId travels alongside it.
        /// </summary>
        public static void SendCharacterEquipmentRequest()
        {
            var characterRequest = new UpdateCharacterEquipment
            {
                UserId = Config.Instance.UserData.data.id,
                DisplayName = Config.Instance.UserInfo.displayName,
                CharacterEquipments = SkinManager.Instance.SkinUsers
            };

            //Tạo 1 SocketRequestMessage
            var socketRequestMessage = new SocketRequestMessage<UserConnectAction>
            {
                ActionType = UserConnectAction.UPDATE_EQUIPMENT,
                Data = characterRequest
            };

            //Tạo socketMessage
            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.CONNECT,
                Data = socketRequestMessage
            };

            //Gửi socketMessage lên socket
            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);

            Debug.LogError(
                "EDG SEND SendCharacterEquipmentRequest" + JsonConvert.SerializeObject(socketMessage));
        }

        /// <summary>
        /// Data is an empty string rather than null. An incoming PING is handled in
        /// ReceiveConnectData, which refreshes PingChecker. Unlike the other Send methods, nothing
        /// is logged here.
        /// </summary>
        public static void SendPing()
        {
            //Tạo 1 SocketRequestMessage
            var socketRequestMessage = new SocketRequestMessage<UserConnectAction>
            {
                ActionType = UserConnectAction.PING,
                Data = ""
            };

            //Tạo socketMessage
            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.CONNECT,
                Data = socketRequestMessage
            };

            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
        }

        /// <summary>
        /// PlayerIndex is read from PlayerPrefs under the user name key (0 when the key is absent).
        /// SendQuickJoinRoomRequest uses UserInfo.lastSelectedCharacterIndex instead. The room id
        /// and password are taken from the given RoomGame.
        /// </summary>
        public static void SendJoinRoomRequest(RoomGame roomInfo)
        {
            var data = new JoinRoomRequest()
            {
                RoomId = roomInfo.roomId,
                UserId = Config.Instance.UserInfo.id,
                PlayerIndex = PlayerPrefs.GetInt(Config.Instance.UserData.data.userName),
                Password = roomInfo.password
            };

            var socketRequestMessage = new SocketRequestMessage<UserGameAction>()
            {
                ActionType = UserGameAction.REQUEST_JOIN_ROOM,
                Data = data
            };

            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.GAME,
                Data = socketRequestMessage
            };

            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
            Debug.LogError("EDG Send Join Room " + JsonConvert.SerializeObject(socketMessage));
        }

        /// <summary>
        /// Maps the current game type to a region name, for example GameType.TypingGame sends
        /// RegionId "TypingGame". The QUICK_JOIN reply is acted on only for Typing and MathBattle.
        /// </summary>
        public static void SendQuickJoinRoomRequest()
        {
            string regionId;
            switch (RoomData.Instance.GameType)
            {
                case GameType.TypingGame:
                    regionId = "TypingGame";
                    break;
                case GameType.MathBattleGame:
                    regionId = "MathBattleGame";
                    break;
                case GameType.SailingGame:
                    regionId = "SailingGame";
                    break;
                // Any other game type only logs and returns, so nothing is sent.
                default:
                    Debug.LogError("Wrong GameType" + RoomData.Instance.GameType);
                    return;
            }

            var joinRoomRequest = new QuickJoinRequest()
            {
                UserId = Config.Instance.UserInfo.id,
                PlayerIndex = Config.Instance.UserInfo.lastSelectedCharacterIndex,
                RegionId = regionId
            };

            var socketRequestMessage = new SocketRequestMessage<UserGameAction>()
            {
                ActionType = UserGameAction.QUICK_JOIN,
                Data = joinRoomRequest
            };

            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.GAME,
                Data = socketRequestMessage
            };

            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
            Debug.LogError("EDG Send Quick Join Room" + JsonConvert.SerializeObject(socketMessage));
        }

        /// <summary>
        /// Room and region come from RoomOptionParam, which MEMBER_JOINED_ROOM fills; a confirmed
        /// reconnect sets only roomId. The action is MEMBER_LEFT_ROOM, the same value that the
        /// receive side handles for departures.
        /// </summary>
        public static void SendLeaveRoomRequest()
        {
            var leaveRoomRequest = new LeaveRoomRequest()
            {
                UserId = Config.Instance.UserInfo.id,
                RoomId = RoomOptionParam.Instance.roomId,
                RegionId = RoomOptionParam.Instance.regionId
            };

            var socketRequestMessage = new SocketRequestMessage<UserGameAction>()
            {
                ActionType = UserGameAction.MEMBER_LEFT_ROOM,
                Data = leaveRoomRequest
            };

            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.GAME,
                Data = socketRequestMessage
            };

            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
            Debug.LogError("EDG Send Leave Room" + JsonConvert.SerializeObject(socketMessage));
        }

        /// <summary>
        /// TeamId is the boat's Index as text, so boat Index 2 sends "2". The user id comes from
        /// UserData.data.id, whereas the room requests use UserInfo.id.
        /// </summary>
        public static void SendJoinTeamRequest(SailingBoat sailingBoat, string roomId)
        {
            var data = new JoinTeamRequest()
            {
                TeamId = sailingBoat.Index.ToString(),
                UserId = Config.Instance.UserData.data.id,
                RoomId = roomId
            };

            var socketRequestMessage = new SocketRequestMessage<UserGameAction>()
            {
                ActionType = UserGameAction.REQUEST_JOIN_TEAM,
                Data = data
            };

            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.GAME,
                Data = socketRequestMessage
            };

            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
            Debug.LogError("EDG Send Join Team Sailing: " + socketMessage.Data.ToString());
        }

        /// <summary>
        /// isCheckLobby is sent as IsDecline, a field separate from IsAccept. The reply goes out
        /// under JOIN_ROOM_RESPONSE, and HandleInviteRoomResponse uses it to refuse automatically
        /// with both flags false.
        /// </summary>
        public static void SendResultInviteRoomRequest(string roomId, bool result, string userIdSend,
            string displayName, string userId, bool isCheckLobby)
        {
            var data = new ResultInviteRoomRequest()
            {
                RoomId = roomId,
                IsAccept = result,
                SenderId = userIdSend,
                ReceiverDisplayName = displayName,
                ReceiverId = userId,
                IsDecline = isCheckLobby,
            };


            var socketRequestMessage = new SocketRequestMessage<UserGameAction>()
            {
                ActionType = UserGameAction.JOIN_ROOM_RESPONSE,
                Data = data
            };

            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.GAME,
                Data = socketRequestMessage
            };

            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
            Debug.LogError("EDG SendResultInviteRoomRequest" + socketMessage.Data.ToString());
        }

        /// <summary>
        /// Generic chat sender: the caller chooses the action and the payload shape. Nothing is
        /// logged.
        /// </summary>
        public static void SendChatContents(UserChatAction type, object data)
        {
            var socketRequestMessage = new SocketRequestMessage<UserChatAction>()
            {
                ActionType = type,
                Data = data
            };

            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.CHAT,
                Data = socketRequestMessage
            };

            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
        }

        /// <summary>
        /// Mirrors SendJoinTeamRequest, with the same TeamId and user id sources, but sends
        /// MEMBER_LEFT_TEAM. Incoming MEMBER_LEFT_TEAM is routed to SailingGame or SailingData.
        /// </summary>
        public static void SendLeaveTeamRequest(SailingBoat sailingBoat, string roomId)
        {
            var data = new LeaveTeamRequest()
            {
                TeamId = sailingBoat.Index.ToString(),
                UserId = Config.Instance.UserData.data.id,
                RoomId = roomId
            };

            var socketRequestMessage = new SocketRequestMessage<UserGameAction>()
            {
                ActionType = UserGameAction.MEMBER_LEFT_TEAM,
                Data = data
            };
            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.GAME,
                Data = socketRequestMessage
            };

            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
            Debug.LogError("EDG Send Leave Team Sailing" + socketMessage.Data.ToString());
        }

        /// <summary>
        /// Sends INVITE_CAPTAIN naming the invited user, team and room. The same action coming back
        /// is routed to HandleSwapCaptain in ReceiveGameData.
        /// </summary>
        public static void SendSwapCaptainData(string userId, string teamId, string roomId)
        {
            var data = new InviteCaptainTeamRequest()
            {
                UserIdWasInvited = userId,
                TeamId = teamId,
                RoomId = roomId
            };

            var socketRequestMessage = new SocketRequestMessage<UserGameAction>()
            {
                ActionType = UserGameAction.INVITE_CAPTAIN,
                Data = data
            };

            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.GAME,
                Data = socketRequestMessage
            };

            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
            Debug.LogError("Send SendSwapCaptainData" + socketMessage.Data.ToString());
        }

        /// <summary>
        /// Sends INVITE_JOIN_TEAM to one receiver. Incoming invitations are handled only while a
        /// SailingGame exists.
        /// </summary>
        public static void SendInviteTeamData(string userId, string teamId, string roomId)
        {
            var data = new InviteTeamRequest
            {
                ReceiverId = userId,
                TeamId = teamId,
                RoomId = roomId
            };

            var socketRequestMessage = new SocketRequestMessage<UserGameAction>()
            {
                ActionType = UserGameAction.INVITE_JOIN_TEAM,
                Data = data
            };

            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.GAME,
                Data = socketRequestMessage
            };

            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
            Debug.LogError("Send SendInviteTeamData" + socketMessage.Data.ToString());
        }

        /// <summary>
        /// Wraps the single invitee, with id and display name, in a one-element listUserIdReceiver
        /// list. Incoming INVITE_JOIN_ROOM messages are handled by HandleInviteRoomResponse.
        /// </summary>
        public static void SendInviteRoom(string userId, string userName, string roomId)
        {
            var data = new InviteRoomRequest
            {
                roomId = roomId, listUserIdReceiver = new List<UserDto> { new UserDto() { UserId = userId, DisplayName = userName } }
            };

            var socketRequestMessage = new SocketRequestMessage<UserGameAction>()
            {
                ActionType = UserGameAction.INVITE_JOIN_ROOM,
                Data = data
            };

            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.GAME,
                Data = socketRequestMessage
            };
            // This sender logs before sending, while most others log after.
            Debug.LogError("SendInviteRoom " + socketMessage.Data.ToString());
            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
        }

        /// <summary>
        /// The ChangeStatusTeamRequest is held in a variable named loginRequest. It carries team,
        /// room and user. READY_PLAY_GAME replies are routed by game type in ReceiveGameData.
        /// </summary>
        public static void SendTeamReadyRequest(string teamId, string roomId)
        {
            //Tạo ChangeStatusTeamRequest
            var loginRequest = new ChangeStatusTeamRequest()
            {
                TeamId = teamId,
                RoomId = roomId,
                UserId = Config.Instance.UserData.data.id
            };

            //Tạo 1 SocketRequestMessage
            var socketRequestMessage = new SocketRequestMessage<UserGameAction>()
            {
                ActionType = UserGameAction.READY_PLAY_GAME,
                Data = loginRequest
            };

            //Tạo socketMessage
            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.GAME,
                Data = socketRequestMessage
            };

            //Gửi socketMessage lên socket
            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
            Debug.LogError("EDG SendTeamReadyRequest" + JsonConvert.SerializeObject(socketMessage));
        }

        /// <summary>
        /// userId goes into RequestID, and listUserIdReady is passed through unchanged. An incoming
        /// START_GAME_FAIL is handled in ReceiveGameData only for Typing and MathBattle.
        /// </summary>
        public static void SendStartGameRequest(string userId, string roomId, List<string> listUserIdReady)
        {
            //Tạo StartGameRequest
            var leaveTeamRequest = new StartGameRequest
            {
                RoomId = roomId,
                RequestID = userId,
                ListUserIdReady = listUserIdReady,
            };

            //Tạo 1 SocketRequestMessage
            var socketRequestMessage = new SocketRequestMessage<UserGameAction>()
            {
                ActionType = UserGameAction.START_GAME,
                Data = leaveTeamRequest
            };

            //Tạo socketMessage
            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.GAME,
                Data = socketRequestMessage
            };

            //Gửi socketMessage lên socket
            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
            Debug.LogError("EDG Send SendStartGameRequest " + JsonConvert.SerializeObject(socketMessage));
        }
        

        /// <summary>
        /// Data is null. The REQUEST_LIST_FRIEND reply is routed by game type in ReceiveGameData.
        /// </summary>
        public static void SendGetListFriend()
        {
            var socketRequestMessage = new SocketRequestMessage<UserGameAction>()
            {
                ActionType = UserGameAction.REQUEST_LIST_FRIEND,
                Data = null
            };

            var socketMessage = new SocketMessage()
            {
                MessageGroup = MessageGroup.GAME,
                Data = socketRequestMessage
            };

            SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
            Debug.LogError("EDG SendGetListFriend" + socketMessage);
        }

        /// <summary>
        /// Reads one frame: a 4-byte length, then one type byte, then the body. If the type byte is
        /// '{', the frame is taken as JSON whose first character is that byte, and the result is
        /// (true, text, 0). Otherwise the length counts only the body after the type byte, and the
        /// result is (false, body, typeByte).
        /// </summary>
        private Tuple<bool, string, byte> NewReceiveData(Socket socket)
        {
            var _header = new byte[4];
            socket.Receive(_header, _header.Length, SocketFlags.None);
            var len = BitConverter.ToInt32(_header, 0);

            // BitConverter reads the length in the machine's byte order. A length outside 0 to
            // 100000 returns (false, "", 0) after consuming only the header.
            if (len > 100000 || len < 0)
            {
                return new Tuple<bool, string, byte>(false, "", 0);
            }

            var _packageSType = new byte[1];
            // The type byte is read on its own and compared as UTF-8 text against "{".
            socket.Receive(_packageSType, 1, SocketFlags.None);

            //Kiểm tra package có phải là package A theo quy tắc
            if (Encoding.UTF8.GetString(_packageSType) == "{") //Package loại 2
            {
                var _buffer = new byte[BitConverter.ToInt32(_header, 0) - 1];
                var _total = BitConverter.ToInt32(_header, 0) - 1;
                var _left = _total;
                // Receive may return fewer bytes than requested, so the loop keeps reading at
                // offset _total - _left until every byte has arrived. Example: total 9 with a
                // first read of 4 continues at offset 4 for the remaining 5 bytes.
                while (_left > 0)
                {
                    //nhận lợượngg bait đứ cần
                    var _offset = socket.Receive(_buffer, _total - _left, _left, SocketFlags.None);
                    _left -= _offset;
                }

                // The '{' already read is prepended, so header 10 yields 9 more bytes and a
                // 10-character string.
                var datapakageType2 = Encoding.UTF8.GetString(_packageSType) + Encoding.UTF8.GetString(_buffer);
                return new Tuple<bool, string, byte>(true, datapakageType2, 0);
            }

            // For a non-brace type byte, the full length is read after it. Example: header 10 with
            // type byte 0x02 reads 10 more bytes, so 15 are consumed in all.
            var _buffer2 = new byte[BitConverter.ToInt32(_header, 0)];
            var _total2 = BitConverter.ToInt32(_header, 0);
            var _left2 = _total2;
            while (_left2 > 0)
            {
                var _offset = socket.Receive(_buffer2, _total2 - _left2, _left2, SocketFlags.None);
                _left2 -= _offset;
            }

            var packageType1 = Encoding.UTF8.GetString(_buffer2);
            return new Tuple<bool, string, byte>(false, packageType1, _packageSType[0]);
        }

        /// <summary>
        /// Same framing without a type byte: a 4-byte length, then exactly that many UTF-8 bytes.
        /// </summary>
        public static string ReceivedDataNotIncludeType(Socket socket)
        {
            var _header = new byte[4];
            socket.Receive(_header, _header.Length, SocketFlags.None);
            var length = BitConverter.ToInt32(_header, 0);

            // An out-of-range length returns "" with only the header consumed, the same result as
            // a zero-length frame.
            if (length > 100000 || length < 0)
            {
                return "";
            }

            var _buffer2 = new byte[BitConverter.ToInt32(_header, 0)];
            var _total2 = BitConverter.ToInt32(_header, 0);
            var _left2 = _total2;
            while (_left2 > 0)
            {
                var _offset = socket.Receive(_buffer2, _total2 - _left2, _left2, SocketFlags.None);
                // Receive returns 0 when the peer has closed the connection. The partial frame is
                // discarded and "" is returned instead of looping.
                if (_offset == 0)
                {
                    return "";
                }
                _left2 -= _offset;
            }

            return Encoding.UTF8.GetString(_buffer2);
        }
    }
}
