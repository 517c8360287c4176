/*
 * Length-prefixed framing of JSON over a raw socket. SendSocketData writes a 4-byte JSON length,
 * one type byte and the UTF-8 JSON. ReceivedData reads one frame back and accepts frames with or
 * without the type byte. StartNewThread runs a given action on its own thread.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Brirovel.Common.DTO;
using Newtonsoft.Json;
using UnityEngine;

namespace Brirovel.Common
{
    public static class SocketUtils
    {
        /// <summary>
        /// Upper bound, in bytes, on a received frame's declared length; a larger or negative
        /// length yields an empty result and leaves the socket open.
        /// </summary>
        private const int MaxFrameLength = 100000;

        public static void StartNewThread(Action work, bool isBackground)
        {
            // A background thread does not keep the process alive once all foreground threads have
            // ended.
            var thread = new Thread(() => work()) { IsBackground = isBackground };
            thread.Start();
        }

        public static void SendSocketData(Socket socket, int type, SocketMessage socketMessage)
        {
            if (socket == null)
            {
                Debug.LogError("Error sending data to socket server: no socket");
                return;
            }
            try
            {
                var dataBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(socketMessage));
                var frame = new byte[dataBytes.Length + 5];
                // BitConverter writes the length in the machine's byte order, which is
                // little-endian on common platforms. The length counts only the JSON bytes and not
                // the type byte, so a 20-byte JSON body gives a 25-byte frame.
                Array.Copy(BitConverter.GetBytes(dataBytes.Length), frame, 4);
                frame[4] = (byte)type;
                Array.Copy(dataBytes, 0, frame, 5, dataBytes.Length);
                // Locking on the socket keeps frames from concurrent senders from interleaving
                // byte by byte.
                lock (socket)
                {
                    var sent = 0;
                    while (sent < frame.Length)
                    {
                        var count = socket.Send(frame, sent, frame.Length - sent, SocketFlags.None);
                        if (count == 0)
                        {
                            throw new SocketException((int)SocketError.ConnectionReset);
                        }
                        sent += count;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so callers get no signal that the frame was
                // not sent.
                Debug.LogError("Error sending data to socket server: " + e.Message);
            }
        }

        /// <summary>
        /// Reads one frame: [int32 length][type byte][JSON], or [int32 length][JSON] when the byte
        /// after the length is '{' (the length then counts that byte). Returns "" for a bad length
        /// or when the server closed the connection; in the latter case the socket is closed too,
        /// so the callers' receive loops end.
        /// </summary>
        public static string ReceivedData(Socket socket)
        {
            var header = new byte[4];
            if (!ReceiveExactly(socket, header, 4))
            {
                return string.Empty;
            }
            var length = BitConverter.ToInt32(header, 0);
            if (length > MaxFrameLength || length < 0)
            {
                return string.Empty;
            }

            var type = new byte[1];
            if (!ReceiveExactly(socket, type, 1))
            {
                return string.Empty;
            }
            var isTypeless = type[0] == (byte)'{';
            // Example: a length of 10 followed by a type byte reads 10 more bytes. A length of 10
            // whose next byte is '{' reads only 9 more, because the '{' already read is counted.
            // The type byte itself is never returned.
            var body = new byte[isTypeless ? Math.Max(length - 1, 0) : length];
            if (!ReceiveExactly(socket, body, body.Length))
            {
                return string.Empty;
            }
            var json = Encoding.UTF8.GetString(body);
            return isTypeless ? "{" + json : json;
        }

        private static bool ReceiveExactly(Socket socket, byte[] buffer, int count)
        {
            var received = 0;
            while (received < count)
            {
                var read = socket.Receive(buffer, received, count - received, SocketFlags.None);
                if (read == 0)
                {
                    // Exceptions thrown by Receive are not caught here and reach whoever called
                    // ReceivedData.
                    socket.Close();
                    return false;
                }
                received += read;
            }
            return true;
        }
    }
}
