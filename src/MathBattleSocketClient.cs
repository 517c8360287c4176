/*
 * Client side of the math battle TCP link. ConnectToMathBattleSocketServer opens a shared static
 * socket. The constructor then hands two jobs to SocketUtils.StartNewThread: one sends a
 * PREPARE_PLAY connect request, and the other loops reading JSON messages. Each received message
 * is unwrapped to MessageData, and its action type picks a MathBattleGame handler, which is queued
 * through UnityMainThread. HandleSendAnswer sends answers wrapped in game-type and GAME-group
 * envelopes. CloseSocket marks the close as client-initiated before shutting the socket down.
 */
using DraneTia;
using Brirovel.ClientSocket;
using Brirovel.Common;
using Brirovel.Common.DTO;
using Brirovel.Room;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProtoBuf;
using System;
using System.IO;
using System.Net.Sockets;
using UnityEngine;

public class MathBattleSocketClient : Singleton<MathBattleSocketClient>
{
    private static Socket _clientSocket;
    public static Socket ClientSocket { get => _clientSocket; }
    private static bool _isCloseByClient = false;

    public MathBattleSocketClient(string userName)
    {
        // Both jobs read the static _clientSocket, so the connection must already be open. If it
        // is not connected, ReceiveData's loop exits immediately.
        SocketUtils.StartNewThread(SendConnectRequest, true);
        SocketUtils.StartNewThread(ReceiveData, true);
    }

    /*
       * Connect to the math battle socket server at a specific Port
       */

    public bool ConnectToMathBattleSocketServer(int portMathBattleSocket, string urlMathBattleSocket)
    {
        Debug.LogError("Call connect to MathBattleSOCKET");
        try
        {
            // Each call replaces the shared socket and resets the client-close flag, so later
            // receive errors are reported again.
            _clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _isCloseByClient = false;

            try
            {
                Debug.LogError("EDG urlMathBattleSocket: " + urlMathBattleSocket);
                Debug.LogError("EDG portMathBattleSocket: " + portMathBattleSocket);
                
                // The asynchronous connect is blocked on for up to 15000 ms against the host in
                // DraneTia.Constants.REALTIME_SOCKET_BASE. The wait's return value is ignored, and
                // the outcome is whatever Connected reports afterwards, so a timeout yields false.
                _clientSocket.BeginConnect(DraneTia.Constants.REALTIME_SOCKET_BASE, portMathBattleSocket, null, null).AsyncWaitHandle.WaitOne(15000, true);
                
                Debug.LogError(string.Format("Is Socket MathBattleSOCKET Connected: {0}", _clientSocket.Connected));
                return _clientSocket.Connected;
            }
            catch (Exception ex)
            {
                Debug.LogError("Err trying to connect to MathBattleSOCKET: " + ex.Message);
                return false;
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Connect MathBattleSOCKET error: " + ex.Message);
            return false;
        }
    }

    private void ReceiveData()
    {
        Debug.LogError("MathBattleSOCKET ReceiveData");
        // The loop runs only while the shared socket is connected. A dropped connection, or
        // CloseSocket disposing and nulling the socket, ends this thread.
        while (_clientSocket?.Connected == true)
        {
            try
            {
                string data = SocketUtils.ReceivedData(_clientSocket);
                // Decoding takes two passes: first the outer GameSocketMessage, then its nested
                // Data.Data is turned back into a string and parsed as MessageData.
                GameSocketMessage gameSocketMessage = JsonConvert.DeserializeObject<GameSocketMessage>(data);
                MessageData messageData = JsonConvert.DeserializeObject<MessageData>(gameSocketMessage.Data.Data.ToString());
                GameAction type = messageData.ActionType;

                Debug.LogError("MathBattleSOCKET -----type------- " + type);

                switch (type)
                {
                    
                    case GameAction.SEND_QUESTION:
                        Debug.LogError("MathBattleSOCKET SEND_QUESTION receive data from socket: " + messageData.Data.ToString());
                        // Handlers are passed as closures to UnityMainThread.StartAnAction rather
                        // than called on this socket thread. Each closure captures its own
                        // messageData.
                        UnityMainThread.Instance.StartAnAction(() =>
                        {
                            MathBattleGame.Instance.HandleNewBalloonDataMathBattle(messageData);
                        });
                        break;
                    case GameAction.ANSWER_QUESTION:
                        Debug.LogError("MathBattleSOCKET ANSWER_QUESTION receive data from socket: " + messageData.Data.ToString());
                        UnityMainThread.Instance.StartAnAction(() =>
                        {

                            MathBattleGame.Instance.HandleReceiveAnswer(messageData);

                        });
                        break;

                    case GameAction.END_GAME:
                        Debug.LogError("MathBattleSOCKET END_GAME receive data from socket: " + messageData.Data.ToString());
                        UnityMainThread.Instance.StartAnAction(() =>
                        {
                            MathBattleGame.Instance.HandleEndGameResponse(messageData);
                               
                        });
                        break;
                    
                    case GameAction.CURRENT_STATE:
                        Debug.LogError("MathBattleSOCKET CURRENT_STATE receive data from socket: " + messageData.Data.ToString());
                        UnityMainThread.Instance.StartAnAction(() =>
                        {
                            MathBattleGame.Instance.HandleRenderCurrentState(messageData);

                        });
                        break;

                    case GameAction.REJECT_RECONNECT:
                        Debug.LogError("MathBattleSOCKET REJECT_RECONNECT receive data from socket: " + messageData.Data.ToString());
                        UnityMainThread.Instance.StartAnAction(() =>
                        {
                            MathBattleGame.Instance.HandleRejectReconnect(messageData);
                        });
                        break;

                    case GameAction.START_SUCCESSFULL:
                        Debug.LogError("MathBattleSOCKET REJECT_RECONNECT receive data from socket: " + messageData.Data.ToString());
                        UnityMainThread.Instance.StartAnAction(() =>
                        {
                            MathBattleGame.Instance.HandleStartSuccessful(messageData);

                        });
                        break;

                    // DEFAULT shows a lost-connection error popup and returns, which ends the
                    // receive thread for good. Action types not listed are ignored, and reading
                    // continues.
                    case GameAction.DEFAULT:
                        UnityMainThread.Instance.StartExceptionAction(() =>
                        {
                            UnityMainThread.Instance.ShowErrorPopup("Mất kết nối tới máy chủ MathBattleSOCKET TYPE 0");
                        });
                        return;

                }

            }
            catch (Exception ex)
            {
                // Any read or parse failure is caught, so the loop keeps reading while the socket
                // stays connected. The exception is sent to API.LogKibana only if CloseSocket did
                // not cause it.
                Debug.LogError("Exception: ReceiveData()" + ex.Message);
                if (!_isCloseByClient)
                {
                    Debug.LogError("MathBattleSOCKET Exception: " + ex.StackTrace);
                    string logContent = string.Format("DATE TIME: {0} LOG EX: {1} STACK TRACE: {2}", DateTime.UtcNow, JsonConvert.SerializeObject(ex), System.Environment.StackTrace);

                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        API.LogKibana("MathBattleSOCKET Exception", JsonConvert.SerializeObject(ex));
                    });
                }
            }
        }
    }
    public static void CloseSocket()
    {
        try
        {
            if (_clientSocket != null)
            {
                // The flag is set before shutdown, so the exception this raises on the receive
                // thread is treated as expected and not logged remotely.
                _isCloseByClient = true;
                _clientSocket.Shutdown(SocketShutdown.Both);
                _clientSocket.Close();
                _clientSocket.Dispose();
                
                Debug.LogError("Close MathBattle socket!");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }

        // The field is nulled even if shutdown or close throws, which stops the receive loop's
        // condition.
        _clientSocket = null;
    }

    private static void SendConnectRequest()
    {
        // The connect payload combines room game type, access token, character, level, map,
        // equipped skins, display name, and the reconnect and viewer flags, with the player
        // position fixed at the origin.
        ConnectPlayGameSocketDTO connectPlayGameSocketDTO = new ConnectPlayGameSocketDTO()
        {
            GameType = RoomData.Instance.GameType,
            access_token = Config.Instance.UserData.data.access_token,
            CharacterIndex = Config.Instance.UserInfo.lastSelectedCharacterIndex,
            Level = Config.Instance.UserInfo.level,
            MapId = Config.Instance.MapId.ToString(),
            CharacterEquipments = SkinManager.Instance.SkinUsers,
            PlayerPositionX = 0,
            PlayerPositionY = 0,
            PlayerPositionZ = 0,
            DisplayName = Config.Instance.UserInfo.displayName,
            IsReconnect = MathBattleGameCollectData.Instance.IsReconnect,
            IsViewer = RoomOptionParam.Instance.isMasterClientViewer
        };

        SocketRequestMessage<UserConnectAction> socketRequestMessage = new SocketRequestMessage<UserConnectAction>()
        {
            ActionType = UserConnectAction.PREPARE_PLAY,
            Data = connectPlayGameSocketDTO
        };

        SocketMessage socketMessage = new SocketMessage()
        {
            MessageGroup = MessageGroup.CONNECT,
            Data = socketRequestMessage
        };
        // The payload is sent in a CONNECT-group SocketMessage with the PREPARE_PLAY action.
        SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
    }

    public static void HandleSendAnswer(Guid questionId, string answer)
    {
        // The answer is wrapped three levels deep before sending: ANSWER_QUESTION action, then the
        // room's game type, then the GAME message group.
        AnswerQuestion answerQuestion = new AnswerQuestion()
        {
            QuestionId = questionId,
            Answer = answer
        };

        SocketRequestMessage<GameAction> socketRequestMessage = new SocketRequestMessage<GameAction>()
        {
            ActionType = GameAction.ANSWER_QUESTION,
            Data = answerQuestion
        };

        SocketRequestGameType<GameType> socketRequestGameType = new SocketRequestGameType<GameType>()
        {
            GameType = RoomData.Instance.GameType,
            Data = socketRequestMessage
        };

        SocketMessage socketMessage = new SocketMessage()
        {
            MessageGroup = MessageGroup.GAME,
            Data = socketRequestGameType
        };
        SocketUtils.SendSocketData(_clientSocket, 1, socketMessage);
        Debug.LogError("EDG Send AnswerQuestion" + JsonConvert.SerializeObject(socketMessage));
    }
}
