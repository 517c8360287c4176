/*
 * TCP client for the sailing game's realtime server. ConnectToSailingSocketServer opens the shared
 * static socket, and the constructor starts one thread that sends the connect request and one that
 * runs the receive loop. Messages in both directions are frames of a 4-byte length, a 1-byte type
 * and UTF-8 JSON. The receive loop turns each frame into a SocketMessage and, for the known types,
 * passes it to a SailingGame handler through UnityMainThread; the static send methods build nested
 * request objects and share SendSocketData. CloseSocket marks the close as client-side, so the
 * receive loop's resulting failure shows no error popup.
 */
using System;
using System.Net.Sockets;
using System.Text;
using Brirovel.Common;
using Brirovel.Common.DTO;
using Brirovel.Room;
using Newtonsoft.Json;
using UnityEngine;

public class SailingSocketClient : Singleton<SailingSocketClient>
{
    /// <summary>
    /// Shared by the static send methods and the receive loop thread, and set back to null by
    /// CloseSocket.
    /// </summary>
    private static Socket _clientSocket;
    public static Socket ClientSocket
    {
        get { return _clientSocket; }
    }
    /// <summary>
    /// Set by CloseSocket before the socket is shut down and cleared on each connect. The receive
    /// loop reads it to decide whether a failure gets an error popup.
    /// </summary>
    private static bool _isCloseByClient;

    public SailingSocketClient(string userName)
    {
        // Both thread bodies read _clientSocket as it stands when they run.
        SocketUtils.StartNewThread(SendConnectRequest, true);
        SocketUtils.StartNewThread(ReceiveData, true);
    }
    
    /// <summary>
    /// Kết nối socket game thuyền
    /// </summary>
    /// <param name="portSailingSocket"></param>
    /// <param name="urlSailingSocket"></param>
    /// <returns></returns>
    public bool ConnectToSailingSocketServer(int portSailingSocket, string urlSailingSocket)
    {
        Debug.LogError("Call connect to SAILINGSOCKET");
        try
        {
            // A new IPv4 TCP socket replaces the shared one on every call, and the close flag is
            // reset so later receive failures are reported.
            _clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _isCloseByClient = false;
            try
            {
                Debug.LogError("EDG urlSailingSocket: " + urlSailingSocket);
                Debug.LogError("EDG portSailingSocket: " + portSailingSocket);
                // Waits on BeginConnect for at most 15 * 1000 ms = 15 seconds. The result is
                // whatever Connected reports after that wait.
                _clientSocket.BeginConnect(DraneTia.Constants.REALTIME_SOCKET_BASE, portSailingSocket, null, null).AsyncWaitHandle.WaitOne(15 * 1000, true);
                Debug.LogError(string.Format("Is Socket SAILINGSOCKET Connected: {0}", _clientSocket.Connected));
                return _clientSocket.Connected;
            }
            catch (Exception e)
            {
                // Errors while connecting are logged and returned as false instead of being
                // thrown.
                Debug.LogError("Err trying to connect to SAILINGSOCKET: " + e.Message);
                return false;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Connect SAILINGSOCKET error: " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// Xử lý nhận dữ liệu socket thuyền
    /// </summary>
    private void ReceiveData()
    {
        Debug.LogError("SAILINGSOCKET ReceiveData");
        // Reads one frame per pass until a type 0 frame or an exception ends this method.
        while (true)
        {
            try
            {
                var dataResult = ReceiveData(_clientSocket);
                var jsonString = dataResult.Item1;
                var type = dataResult.Item2;
                // The JSON is parsed before the type switch, so every handler below gets the same
                // SocketMessage.
                var messageObj = JsonConvert.DeserializeObject<SocketMessage>(jsonString);
                Debug.LogError("SAILINGSOCKET -----type------- " + type);

                switch (type)
                {
                    // ReceiveData(Socket) returns type 0 for a length outside 0..30000. Such a
                    // frame, like any type 0 frame, shows the lost-connection popup and stops the
                    // loop.
                    case 0:
                        UnityMainThread.Instance.StartExceptionAction(() =>
                        {
                            UnityMainThread.Instance.ShowErrorPopup("Mất kết nối tới máy chủ SAILINGSOCKET TYPE 0");
                        });
                        return;

                    // Types 2 and 32 are only logged, and the action passed to UnityMainThread is
                    // empty.
                    case 2:
                    case 32:
                        Debug.LogError("SAILINGSOCKET SUCCESSFUL receive data from socket: " + messageObj);
                        UnityMainThread.Instance.StartAnAction(() =>
                        {

                        });
                        break;
                    //GAME_STARTABLE
                    case 40:
                        Debug.LogError("SAILINGSOCKET GAME_STARTABLE receive data from socket: " + messageObj);
                        UnityMainThread.Instance.StartAnAction(() =>
                        {
                            SailingGame.Instance.HandleStartAbleResponse(messageObj);
                        });
                        break;
                    //SEND_QUESTION
                    case 16:
                        Debug.LogError("SAILINGSOCKET SEND_QUESTION receive data from socket: " + messageObj);
                        UnityMainThread.Instance.StartAnAction(() =>
                        {
                            SailingGame.Instance.HandleReceiveQuestion(messageObj);
                        });
                        break;
                    //SAILING_ANSWER_QUESTION
                    case 21:
                        Debug.LogError("SAILINGSOCKET ANSWER_QUESTION receive data from socket: " + messageObj);
                        UnityMainThread.Instance.StartAnAction(() =>
                        {
                            SailingGame.Instance.HandleReceiveAnswer(messageObj);
                        });
                        break;

                    //BOATING_END_GAME
                    case 28:
                        Debug.LogError("SAILINGSOCKET BOATING_END_GAME receive data from socket: " + messageObj);
                        UnityMainThread.Instance.StartAnAction(() =>
                        {
                            SailingGame.Instance.HandleEndGameResponse(messageObj);
                        });
                        break;
                    //SCORE_BOARD
                    case 39:
                        Debug.LogError("SAILINGSOCKET BSCORE_BOARD receive data from socket: " + messageObj);
                        UnityMainThread.Instance.StartAnAction(() =>
                        {
                            SailingGame.Instance.HandleScoreBoardResponse(messageObj);
                        });
                        break;
                    // Unknown types are ignored and the loop reads the next frame.
                    default:
                        break;
                }

            }
            catch (Exception e)
            {
                Debug.LogError("Exception: ReceiveData()" + e.Message);
                // A failure after CloseSocket is expected, so only failures with the flag still
                // false show the error popup. Either way the loop stops.
                if (!_isCloseByClient)
                {
                    _isCloseByClient = false;
                    CustomLogger.Show(Region.MAIN_MENU, "Show by catch SAILINGSOCKET Exception", "", "", "", "", "");
                    Debug.LogError("Exception: " + e.Message);
                    UnityMainThread.Instance.StartExceptionAction(() =>
                    {
                        UnityMainThread.Instance.ShowErrorPopup("Không thể kết nối đến máy chủ SAILINGSOCKET Exception");
                    });
                }
                break;
            }
        }
    }

    /// <summary>
    /// Sets the flag before Shutdown so the receive thread, which fails once the socket is closed,
    /// skips its error popup. The field is cleared even if closing throws.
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
                Debug.LogError("Close sailing socket!");
            }
        }
        catch (Exception exception)
        {
            Debug.LogError(exception.Message);
        }

        _clientSocket = null;
    }


    /// <summary>
    /// Gửi request kết nối đến game thuyền
    /// </summary>
    private static void SendConnectRequest()
    {
        // CharacterIndex is read from PlayerPrefs with the user's name as the key, and the player
        // starts at position 0, 0, 0.
        var connectData = new ConnectPlayGameSocketDTO()
        {
            GameType = GameType.SailingGame,
            access_token = Singleton<Config>.Instance.UserData.data.access_token,
            CharacterIndex = PlayerPrefs.GetInt(Singleton<Config>.Instance.UserData.data.userName),
            Level = Singleton<Config>.Instance.UserInfo.level,
            MapId = Singleton<Config>.Instance.MapId.ToString(),
            CharacterEquipments = Singleton<SkinManager>.Instance.SkinUsers,
            PlayerPositionX = 0,
            PlayerPositionY = 0,
            PlayerPositionZ = 0,
            DisplayName = Singleton<Config>.Instance.UserInfo.displayName,
            IsViewer = RoomOptionParam.Instance.isMasterClientViewer,
        };
        // Wrapped as a PREPARE_PLAY action in the CONNECT group. The game requests below instead
        // nest their action inside a SAILING game-type wrapper in the GAME group.
        var requestMessage = new SocketRequestMessage<UserConnectAction>()
        {
            ActionType = UserConnectAction.PREPARE_PLAY,
            Data = connectData
        };

        var message = new SocketMessage
        {
            MessageGroup = MessageGroup.CONNECT,
            Data = requestMessage
        };

        // Every send method uses frame type 1.
        SendSocketData(_clientSocket, 1, message);
    }

    /// <summary>
    /// Gửi request lấy câu hởi
    /// </summary>
    public static void SendRequestQuestion()
    {
        // The request carries nothing beyond its action type, so Data is an empty string.
        var dataAnswer = new SocketRequestMessage<BoatingGameAction>()
        {
            ActionType = BoatingGameAction.REQUEST_QUESTION,
            Data = ""
        };

        var data = new SocketRequestGameType<DraneTiaType>()
        {
            GameType = DraneTiaType.SAILING,
            Data = dataAnswer
        };

        var message = new SocketMessage
        {
            MessageGroup = MessageGroup.GAME,
            Data = data
        };

        SendSocketData(_clientSocket, 1, message);
    }

    /// <summary>
    /// Gửi request lấy xếp hạng điểm
    /// </summary>
    public static void SendRequestScoreBoard()
    {
        // The scoreboard request names the room by RoomOptionParam's roomId.
        var requestScoreBoardDTO = new RequestScoreBoardDto()
        {
            RoomId = RoomOptionParam.Instance.roomId
        };
        var dataRequest = new SocketRequestMessage<BoatingGameAction>()
        {
            ActionType = BoatingGameAction.SCORE_BOARD,
            Data = requestScoreBoardDTO
        };

        var data = new SocketRequestGameType<DraneTiaType>()
        {
            GameType = DraneTiaType.SAILING,
            Data = dataRequest
        };

        var message = new SocketMessage
        {
            MessageGroup = MessageGroup.GAME,
            Data = data
        };
        Debug.LogError("SendRequestScoreBoard" + message.Data);
        SendSocketData(_clientSocket, 1, message);
    }

    /// <summary>
    /// Gửi câu trả lời đến game thuyền
    /// </summary>
    /// <param name="questionId"></param>
    /// <param name="answer"></param>
    /// <param name="teamId"></param>
    /// <param name="displayName"></param>
    public static void SendAnswerRequest(Guid questionId, string answer, string teamId, string displayName)
    {
        // Question id, answer text, team id and display name travel together in one
        // ANSWER_QUESTION action.
        var dataAnswer = new SailingGameAnswerRequestDTO()
        {
            QuestionId = questionId,
            Answer = answer,
            TeamId = teamId,
            DisplayName = displayName
        };

        var dataRequest = new SocketRequestMessage<BoatingGameAction>()
        {
            ActionType = BoatingGameAction.ANSWER_QUESTION,
            Data = dataAnswer
        };

        var data = new SocketRequestGameType<DraneTiaType>()
        {
            GameType = DraneTiaType.SAILING,
            Data = dataRequest
        };

        var message = new SocketMessage
        {
            MessageGroup = MessageGroup.GAME,
            Data = data
        };

        SendSocketData(_clientSocket, 1, message);
    }

    /// <summary>
    /// Gửi socket data
    /// </summary>
    /// <param name="socket"></param>
    /// <param name="type"></param>
    /// <param name="data"></param>
    private static void SendSocketData(Socket socket, byte type, object data)
    {
        try
        {
            // Frame layout: bytes 0-3 hold the JSON byte count from BitConverter in host byte
            // order, byte 4 holds the type, and the JSON follows. A 10-byte JSON gives a 15-byte
            // buffer with 10 in its first four bytes.
            var jsonData = JsonConvert.SerializeObject(data);
            byte[] databyte = Encoding.UTF8.GetBytes(jsonData);
            //send length
            byte[] datalengthbyte = new byte[databyte.Length + 4 + 1];
            Array.Copy(BitConverter.GetBytes(databyte.Length), datalengthbyte, 4);
            Array.Copy(new byte[] { type }, 0, datalengthbyte, 4, 1);
            Array.Copy(databyte, 0, datalengthbyte, 5, databyte.Length);
            int rsize = datalengthbyte.Length;
            int totalsend = rsize;
            // Send may take only part of the buffer, so the loop resends from offset totalsend -
            // rsize until nothing is left. A send of 0 bytes throws, and any error is only logged,
            // so the message is dropped without the caller knowing.
            while (rsize > 0)
            {
                int i = socket.Send(datalengthbyte, totalsend - rsize, rsize, System.Net.Sockets.SocketFlags.None);
                if (i == 0)
                {
                    throw new Exception();
                }
                rsize -= i;
            }
        }
        catch (Exception exception)
        {
            Debug.LogError("Error sending data to socket server: " + exception.Message);
        }

    }

    /// <summary>
    /// Nhận data socket
    /// </summary>
    /// <param name="socket"></param>
    /// <returns></returns>
    private Tuple<string, byte> ReceiveData(Socket socket)
    {
        byte[] lengthbyte = new byte[4];
        // A read of 0 bytes means the peer closed the connection, and the throw sends the receive
        // loop down its error path.
        if (socket.Receive(lengthbyte, lengthbyte.Length, System.Net.Sockets.SocketFlags.None) == 0)
        {
            throw new Exception("Connection closed while receiving data");
        }
        int length = BitConverter.ToInt32(lengthbyte, 0);
        // A length above 30000 or below 0 returns an empty string with type 0, without reading the
        // rest of the frame.
        if (length > 30000 || length < 0)
        {
            return new Tuple<string, byte>("", 0x00);
        }
        byte[] header = new byte[1];
        socket.Receive(header, 1, System.Net.Sockets.SocketFlags.None);
        byte[] databyte = new byte[BitConverter.ToInt32(lengthbyte, 0)];
        int rsize = BitConverter.ToInt32(lengthbyte, 0); //this only for check & wait enough bufer before process ( not a good way)
        int totalsend = rsize;
        // Receive can return fewer bytes than asked, so the loop keeps reading into the rest of
        // databyte until all length bytes are in. A read of 0 bytes means the connection closed.
        while (rsize > 0)
        {
            int i = socket.Receive(databyte, totalsend - rsize, rsize, System.Net.Sockets.SocketFlags.None);
            if (i == 0)
            {
                throw new Exception("Connection closed while receiving data");
            }
            rsize -= i;
        }
        // The UTF-8 text is returned with the header byte, which picks the handler in the receive
        // loop.
        string s = Encoding.UTF8.GetString(databyte);
        return new Tuple<string, byte>(s, header[0]);
    }
}
