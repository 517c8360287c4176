// Stand-in for the game servers' TCP framing: [int32 LE length][type byte][UTF-8 JSON], both ways.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Brirovel.Room;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class Wire
    {
        public static JObject Read(Stream stream, out byte type)
        {
            type = 0;
            var header = ReadExact(stream, 5);
            if (header == null)
            {
                return null;
            }
            int len = BitConverter.ToInt32(header, 0);
            type = header[4];
            if (len < 0 || len > 1000000)
            {
                return null;
            }
            byte[] body;
            if (type == (byte)'{')
            {
                var rest = ReadExact(stream, len - 1);
                if (rest == null)
                {
                    return null;
                }
                body = new byte[len];
                body[0] = type;
                Array.Copy(rest, 0, body, 1, rest.Length);
                type = 0;
            }
            else
            {
                body = ReadExact(stream, len);
            }
            return body == null ? null : JObject.Parse(Encoding.UTF8.GetString(body));
        }

        // Accepts connections until the listener stops; accept (under the lock) takes each one in and gives the
        // handler of its messages, which each connection's own thread calls under the lock, waking the lock's
        // waiters after each message, and once more with null when the connection is lost.
        public static void Serve(TcpListener listener, object sync, string name, Func<Socket, Action<JObject>> accept)
        {
            new Thread(() =>
            {
                while (true)
                {
                    Socket socket;
                    try
                    {
                        socket = listener.AcceptSocket();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    Action<JObject> handle;
                    lock (sync)
                    {
                        handle = accept(socket);
                    }
                    new Thread(() => ReadLoop(socket, sync, name, handle)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private static void ReadLoop(Socket socket, object sync, string name, Action<JObject> handle)
        {
            var stream = new NetworkStream(socket);
            while (true)
            {
                JObject msg;
                try
                {
                    msg = Read(stream, out _);
                }
                catch (Exception)
                {
                    msg = null;
                }
                lock (sync)
                {
                    if (msg == null)
                    {
                        handle(null);
                        return;
                    }
                    try
                    {
                        handle(msg);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine(name + ": " + e.Message);
                    }
                    Monitor.PulseAll(sync);
                }
            }
        }

        private static byte[] ReadExact(Stream stream, int count)
        {
            var buf = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buf, read, count - read);
                if (n <= 0)
                {
                    return null;
                }
                read += n;
            }
            return buf;
        }

        public static byte[] Frame(byte type, object message)
        {
            var json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message));
            var frame = new byte[json.Length + 5];
            BitConverter.GetBytes(json.Length).CopyTo(frame, 0);
            frame[4] = type;
            json.CopyTo(frame, 5);
            return frame;
        }

        public static void Send(Socket socket, byte[] frame)
        {
            try
            {
                lock (socket)
                {
                    socket.Send(frame);
                }
            }
            catch (Exception)
            {
            }
        }

        public static object Message(MessageGroup group, object action, object data)
        {
            return new { MessageGroup = group, Data = new { ActionType = action, Data = data } };
        }

        public static T Enum<T>(JToken token) where T : struct
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return default;
            }
            return token.Type == JTokenType.String && !int.TryParse((string)token, out _)
                ? System.Enum.Parse<T>((string)token, true)
                : (T)System.Enum.ToObject(typeof(T), (int)token);
        }

        public static JObject Obj(JToken token)
        {
            if (token is JObject o)
            {
                return o;
            }
            if (token != null && token.Type == JTokenType.String && ((string)token).TrimStart().StartsWith("{"))
            {
                return JObject.Parse((string)token);
            }
            return new JObject();
        }

        public static JToken Get(JObject obj, string name)
        {
            return obj?.GetValue(name, StringComparison.OrdinalIgnoreCase);
        }

        public static string Str(JObject obj, string name)
        {
            var t = Get(obj, name);
            return t == null || t.Type == JTokenType.Null ? null : t.ToString();
        }
    }
}
