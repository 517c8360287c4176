// Stand-in for the user socket server's connection record: one logged-in client on TCP 1032.
using System.Net.Sockets;
using Brirovel.Room;

namespace GameServer
{
    public class Session
    {
        public Socket Socket;
        public User User;
        public string MapId;
        public bool Closed;

        public void Send(MessageGroup group, object action, object data)
        {
            if (!Closed)
            {
                Wire.Send(Socket, Wire.Frame(1, Wire.Message(group, action, data)));
            }
        }
    }
}
