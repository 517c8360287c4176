/*
 * Drives a test client for the game server. It opens a TCP socket and a connected UdpClient, sends
 * length-prefixed JSON frames over TCP, and streams its character's position with random movement
 * input as binary datagrams over UDP. MainPlayer holds the protobuf-serialisable identity and
 * position fields that Player inherits. Callers connect both sockets before any send, run Run and
 * Ping on their own threads because both loop forever and never return, and call Disconnect last.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;
using System.Threading;
using System.Numerics;
using ProtoBuf;

namespace BellaDex {
    /// <summary>
    /// Member numbers 1 to 6 are the field tags on the wire, so renumbering them breaks
    /// compatibility with data already encoded under the old tags.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class MainPlayer
    {
        [ProtoBuf.ProtoMember(1)]
        public float PositionX { get; set; }
        [ProtoBuf.ProtoMember(2)]
        public float PositionY { get; set; }
        [ProtoBuf.ProtoMember(3)]
        public float PositionZ { get; set; }

        [ProtoBuf.ProtoMember(4)]
        public string PlayerName { get; set; }
        [ProtoBuf.ProtoMember(5)]
        public int PlayerIndex { get; set; }
        [ProtoBuf.ProtoMember(6)]
        public int Level { get; set; }

        public MainPlayer(string playerName, int playerIndex, int level)
        {
            this.PlayerName = playerName;
            this.PlayerIndex = playerIndex;
            this.Level = level;
        }

        /// <summary>
        /// Parameterless constructor for deserializers such as protobuf-net and Json.NET, which
        /// create the object before setting its properties.
        /// </summary>
        public MainPlayer()
        {
        }
    }

    public class Player : MainPlayer
    {
        Queue<byte[]> mIn = new Queue<byte[]>();
        Queue<byte[]> mOut = new Queue<byte[]>();
        public Socket TCPSocket { get; set; }
        public IPEndPoint UDPEndPoint { get; set; }
        public UdpClient UdpClient { get; set; }

        public Player(string playerName, int playerIndex, int level) : base(playerName, playerIndex, level)
        {
        }

        public bool IsConnectTCPServer(string tcpIp, int tcpPort)
        {
            try
            {
                TCPSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    // Waits at most 15 seconds for the asynchronous connect, then judges success
                    // only by Connected, so a timeout returns false just as a thrown error does.
                    TCPSocket.BeginConnect(tcpIp, tcpPort, null, null).AsyncWaitHandle.WaitOne(new TimeSpan(0, 0, 15), true);
                    if (TCPSocket.Connected)
                        return true;
                    TCPSocket.Close();
                    return false;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("COE bot connect ex: " + ex.Message);
                    TCPSocket.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("COE bot new ex: " + ex.Message);
            }
            return false;
        }

        public bool ConnectUPDServer(string udpIp, int udpPort)
        {
            try
            {
                UdpClient = new UdpClient();
                // IPAddress.Parse accepts only a literal address, not a host name; a bad string
                // throws, and the catch turns that into false.
                var remoteEP = new IPEndPoint(IPAddress.Parse(udpIp), udpPort);
                // Connecting fixes the default remote end, which lets Run call Send without naming
                // an endpoint.
                UdpClient.Connect(remoteEP);
                return true;
            }
            catch
            {
                if (UdpClient != null)
                    UdpClient.Close();
            }
            return false;
        }

        public void SendSocketDataNoType(string data)
        {
            try
            {
                // 1. Convert string to byte array
                byte[] buffer = Encoding.UTF8.GetBytes(data);

                // 2. Create a byte array the size of the data and a header with the length
                byte[] sendData = new byte[buffer.Length + 4];
                // The frame is a 4-byte length of the UTF-8 payload in machine byte order, then
                // the payload; "hi" becomes 02 00 00 00 68 69 on a little-endian machine.
                Array.Copy(BitConverter.GetBytes(buffer.Length), sendData, sizeof(int));
                Array.Copy(buffer, 0, sendData, sizeof(int), buffer.Length);

                // 3. Send it all
                int bytesLeft = sendData.Length;
                // Send may accept fewer bytes than asked, so each pass starts at total minus
                // remaining; a zero-byte write throws and, like any socket error, is only logged,
                // so callers never learn that a send failed.
                int dataIndex = sendData.Length;
                while (bytesLeft > 0)
                {
                    int bytesWritten = TCPSocket.Send(sendData, dataIndex - bytesLeft, bytesLeft, SocketFlags.None);
                    if (bytesWritten == 0)
                        throw new Exception();
                    bytesLeft -= bytesWritten;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error sending data with no type to socket server: " + ex.Message);
            }
        }

        public void SendSocketData(byte type, object data)
        {
            try
            {
                // 1. Convert string to byte array
                string dataConverted = JsonConvert.SerializeObject(data);

                byte[] buffer = Encoding.UTF8.GetBytes(dataConverted);

                // 2. Create a byte array the size of the data and a header with the length
                byte[] sendData = new byte[buffer.Length + 4 + 1];
                // Same framing with a type byte at index 4 and JSON from index 5; the length
                // counts only the JSON bytes, so the JSON {} gives a 7-byte frame whose length
                // field is 2.
                Array.Copy(BitConverter.GetBytes(buffer.Length), sendData, sizeof(int));
                Array.Copy(new byte[] { type }, 0, sendData, 4, 1);
                Array.Copy(buffer, 0, sendData, 5, buffer.Length);
                // 3. Send it all
                int bytesLeft = sendData.Length;
                int dataIndex = sendData.Length;
                while (bytesLeft > 0)
                {
                    int bytesWritten = TCPSocket.Send(sendData, dataIndex - bytesLeft, bytesLeft, SocketFlags.None);
                    if (bytesWritten == 0)
                        throw new Exception();
                    bytesLeft -= bytesWritten;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error sending data to socket server: " + ex.Message);
            }
        }


        /// <summary>
        /// Each pass queues a closure through UnityMainThread and then sleeps, so the send rate is
        /// set by the sleep, not by how quickly the closure runs.
        /// </summary>
        public void Run()
        {
            WorldPlayer playerController = DraneTia.LobbyRoomManager.Instance.GetPlayer(PlayerName);
            while (true)
            {
                UnityMainThread.Instance.StartAnAction(() =>
                {
                    // Retries the lookup on later passes if the character was not present when Run
                    // started, skipping the send until it is found.
                    if (playerController == null)
                    {
                        playerController = DraneTia.LobbyRoomManager.Instance.GetPlayer(PlayerName);
                        return;
                    }
                    System.Random random = new System.Random();
                    byte[] data;
                    // Horizontal and vertical input are drawn from -1 to 1 on every pass, so the
                    // character wanders randomly, while jump and sprint stay off.
                    SyncInput syncInput = new SyncInput()
                    {
                        PositionX = playerController.transform.position.x,
                        PositionY = playerController.transform.position.y,
                        PositionZ = playerController.transform.position.z,

                        PlayerName = PlayerName,

                        JumpInput = false,
                        SprintInput = false,
                        HorizontalInput = UnityEngine.Random.Range(-1f, 1f),
                        VerticalInput = UnityEngine.Random.Range(-1f, 1f)
                    };

                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        byte[] arr = syncInput.GetBytes();
                        memoryStream.Seek(0, SeekOrigin.Begin);
                        BinaryWriter writer = new BinaryWriter(memoryStream);

                        // Datagram layout is a 4-byte payload length, a type byte of 5, the
                        // payload, and a 2-byte trailer; a 30-byte payload gives 4+1+30+2 = 37
                        // bytes.
                        data = new byte[sizeof(int) + sizeof(byte) + arr.Length + sizeof(short)];
                        writer.Write(Convert.ToInt32(arr.Length));
                        writer.Write(Convert.ToByte(5));

                        writer.Write(arr);
                        writer.Write((short)9509);
                        // GetBuffer returns the stream's whole internal array, which can be longer
                        // than what was written, so exactly data.Length bytes are copied.
                        Buffer.BlockCopy(
                            memoryStream.GetBuffer(), 0,
                            data, 0, data.Length);
                    }

                    UdpClient.Send(data, data.Length);
                    Debug.LogError("Send data of player: " + PlayerName);

                });
                // Integer division: a constant of 20 gives a 50 ms sleep, about 20 datagrams per
                // second.
                Thread.Sleep(1000 / DraneTia.Constants.NUMBER_OF_SOCKET_MSG);
            }
        }

        public void Ping()
        {
            while (true)
            {
                UnityMainThread.Instance.StartExceptionAction(() =>
                {
                });

                Thread.Sleep(5000);
            }
        }

        /// <summary>
        /// Both connect methods must have succeeded first, because the sockets are used without
        /// null checks; TCP is shut down in both directions before Close so queued outgoing data is
        /// sent before the socket is released.
        /// </summary>
        public void Disconnect()
        {
            UdpClient.Close();
            TCPSocket.Shutdown(SocketShutdown.Both);
            TCPSocket.Close();
            UDPEndPoint = null;
        }
    }
}
