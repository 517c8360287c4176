/*
 * UDP sync channel to the game server. The constructor creates a static UdpClient bound to the
 * configured host and sync port, then starts a background thread that calls Receive while
 * isConnectToServer is true. Sent and received datagrams use one frame: a 4-byte little-endian
 * payload length, a 1-byte message type, the protobuf payload and a 2-byte EOF marker, 7 bytes of
 * overhead in all. Valid incoming frames are decoded on the receive thread and passed to
 * UnityMainThread.StartReceiveSyncAction as an action. CloseSocket stops the loop, closes the
 * client and drops queued received actions.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DraneTia;
using UnityEngine;
using UnityEngine.Events;

public class SyncSocket : Singleton<SyncSocket>
{
    /// <summary>
    /// Static so the static send and close methods share the connection made by the constructor.
    /// </summary>
    private static UdpClient client;
    
    /// <summary>
    /// Receive overwrites it with each datagram's sender.
    /// </summary>
    private static IPEndPoint endPoint;

    /// <summary>
    /// Written as a 2-byte value at the end of every frame and checked on every received frame.
    /// </summary>
    private const short EOF = 9509;
    private static Thread t;

    public static bool IsClientConnected => client != null && client.Client.Connected;
    private static bool isConnectToServer = false;
    
    public SyncSocket()
    {
        try
        {
            client = new UdpClient();
            // Connect on UDP sends nothing; it sets the default destination used by Send(buffer,
            // length).
            client.Connect(Constants.UDP_SOCKET_BASE, Constants.SYNC_PORT);
            Debug.LogError("Connect UDP: " + client.Client.Connected);
            t = new Thread(new ThreadStart(ReceiveSyncData));
            // Background, so this thread does not keep the process alive on exit.
            t.IsBackground = true;

            // Set before Start so the receive loop's first check passes.
            isConnectToServer = true;
            t.Start();
        }catch(Exception e)
        {
            Debug.LogError("Error new sync socket: " + e.Message);
        }
    }

    public static void CloseSocket()
    {
        try
        {
            if (client != null)
            {
                Debug.LogError("Close UDP Socket");
                // Cleared first so the receive loop ends; closing interrupts a blocked Receive
                // with an exception, which the loop logs before it sees the cleared flag.
                isConnectToServer = false;
                
                lock (client)
                {
                    client.Close();
                    client.Dispose();
                    client = null;
                }

                t = null;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Sync Close Error" + e.Message);
        }
        
        // Runs even when there was no client or closing failed.
        UnityMainThread.Instance.DropReceiveSyncQueue();
    }
    
    public static void SendSyncInput(SyncInput syncInput)
    {
        // Messages are dropped without error before the constructor has connected or after
        // CloseSocket.
        if(!isConnectToServer)
            return;
        
        using (var ms = new MemoryStream())
        {
            byte[] dataSent = ProtobufUtils.Serialize(syncInput);
            ms.Seek(0, SeekOrigin.Begin);

            BinaryWriter bw = new BinaryWriter(ms);
            // 4 length bytes + 1 type byte + payload + 2 EOF bytes: a 20-byte payload gives a
            // 27-byte datagram with EOF at offsets 25–26.
            byte[] buffer = new byte[7 + dataSent.Length];

            // byte [4] data length
            bw.Write(Convert.ToInt32(dataSent.Length));
            
            // byte [1] Message type
            bw.Write(Convert.ToByte(5));
            
            // byte[] payload
            bw.Write(dataSent);

            // byte[EOF]
            bw.Write(EOF);

            // GetBuffer exposes the stream's internal array, which can be longer than the data
            // written, so only the frame's length is copied.
            Buffer.BlockCopy(ms.GetBuffer(), 0, buffer, 0, buffer.Length);
            bw.Flush();

            client.Send(buffer, buffer.Length);
        }
    }

    /// <summary>
    /// Runs on the background thread; an error on one datagram is logged and the loop goes on to
    /// the next, and frames that fail validation are skipped.
    /// </summary>
    private void ReceiveSyncData()
    {
        while (isConnectToServer)
        {
            try
            {
                byte[] serverResponseData =  client.Receive(ref endPoint);
                
                byte[] data;
                bool isVadId = IsValidMessage(serverResponseData, out data);
                if (isVadId)
                {
                    try
                    {
                        SyncInput syncInputData = new SyncInput(data);

                        HandleSyncInputData(syncInputData);
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Error handle data: " + e.Message);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Error receive data: " + e.Message);
            }
        }
    }

    private void HandleSyncInputData(SyncInput syncInputData)
    {
        // The closure carries the decoded message; the action initialises the player through
        // LobbyRoomManager and then raises receiveEvt.
        UnityMainThread.Instance.StartReceiveSyncAction(() =>
        {
            LobbyRoomManager.Instance.InitPlayer(syncInputData);
            receiveEvt.Invoke(syncInputData);
        });
    }

    /// <summary>
    /// Accepts a frame only when its total length is exactly 7 + the declared length and the 2
    /// bytes after the payload equal EOF; it then copies bytes 5 onward as the payload, and the
    /// type byte is read but not checked. A buffer too short to read, or a declared length that
    /// cannot be allocated, throws inside the try and returns false.
    /// </summary>
    private static bool IsValidMessage(byte[] buffer, out byte[] payloadData)
    {
        try
        {
            using (var ms = new MemoryStream(buffer))
            {
                ms.Seek(0, SeekOrigin.Begin);
                BinaryReader br = new BinaryReader(ms);

                int payloadSize = br.ReadInt32();

                if (buffer.Length != (7 + payloadSize)) // 7 = PayloadSize + Message type + EOF;
                {
                    Debug.LogError("buffer wrong");
                    payloadData = null;
                    return false;
                }

                // Message type
                br.ReadByte();

                payloadData = new byte[payloadSize];

                // The payload starts after 4 length bytes and 1 type byte, so EOF sits at
                // payloadSize + 5.
                br.BaseStream.Position = payloadSize + 5;
                short eof = br.ReadInt16();

                if (eof != EOF)
                {
                    payloadData = null;
                    br.Close();
                    return false;
                }

                payloadData = new byte[payloadSize];
                Buffer.BlockCopy(buffer, 5, payloadData, 0, payloadSize);

                br.Close();
            }

            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("Is valid msg err: " + e.Message);
            payloadData = null;
            return false;
        }
    }

    /// <summary>
    /// Static, so listeners stay subscribed regardless of which instance received the data.
    /// </summary>
    public static UnityEvent<SyncInput> receiveEvt = new UnityEvent<SyncInput>();
}
