// Stand-in for a game server process: one match on its own TCP port, announced by the room server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Brirovel.Room;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public abstract class Match
    {
        protected readonly State S;
        private readonly Server _server;
        public readonly Room Room;
        public readonly int Port;
        public readonly List<User> Players;
        public readonly Dictionary<User, Socket> Conns = new Dictionary<User, Socket>();
        public readonly Dictionary<User, bool> Viewers = new Dictionary<User, bool>();
        public bool Ended;
        private readonly TcpListener _listener;
        private readonly List<Socket> _sockets = new List<Socket>();

        protected Match(Server server, Room room, List<User> players)
        {
            _server = server;
            S = server.State;
            Room = room;
            Players = players;
            _listener = new TcpListener(IPAddress.Parse(server.Host), 0);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            Wire.Serve(_listener, S.Sync, "match message", socket =>
            {
                _sockets.Add(socket);
                return msg => Receive(socket, msg);
            });
            new Thread(() =>
            {
                lock (S.Sync)
                {
                    try
                    {
                        Run();
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("match " + Room.Id + ": " + e);
                    }
                    Finish();
                }
            }) { IsBackground = true }.Start();
        }

        private void Receive(Socket socket, JObject msg)
        {
            if (msg == null)
            {
                Lost(socket);
                return;
            }
            var inner = Wire.Obj(Wire.Get(msg, "Data"));
            if (Wire.Enum<MessageGroup>(Wire.Get(msg, "MessageGroup")) == MessageGroup.CONNECT)
            {
                Prepare(socket, Wire.Obj(Wire.Get(inner, "Data")));
            }
            else
            {
                var request = Wire.Obj(Wire.Get(inner, "Data"));
                var user = Conns.FirstOrDefault(c => c.Value == socket).Key;
                if (user != null)
                {
                    Handle(user, Wire.Get(request, "ActionType"), Wire.Obj(Wire.Get(request, "Data")));
                }
            }
        }

        private void Prepare(Socket socket, JObject dto)
        {
            var token = Wire.Str(dto, "access_token");
            var user = token != null && S.Tokens.TryGetValue(token, out var u) ? u : S.UserByName(Wire.Str(dto, "DisplayName"));
            if (user == null || Room.Member(user) == null)
            {
                return;
            }
            Conns[user] = socket;
            Viewers[user] = Room.Member(user).IsViewer;
            if (!Players.Contains(user))
            {
                Players.Add(user);
            }
            Joined(user, (bool?)Wire.Get(dto, "IsReconnect") == true);
        }

        private void Lost(Socket socket)
        {
            var user = Conns.FirstOrDefault(c => c.Value == socket).Key;
            if (user == null || Ended)
            {
                return;
            }
            Conns.Remove(user);
            // A delay task, unlike an unreferenced timer, cannot be collected before it fires.
            Task.Delay(1000).ContinueWith(_ =>
            {
                lock (S.Sync)
                {
                    if (!Ended && !Conns.ContainsKey(user) && Room.Member(user) != null)
                    {
                        S.Online(user)?.Send(MessageGroup.CONNECT, UserConnectAction.OUT_ROOM_GAME, "");
                    }
                }
            });
        }

        protected bool WaitUntil(Func<bool> condition, int ms)
        {
            var end = DateTime.UtcNow.AddMilliseconds(ms);
            while (!condition())
            {
                var left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                if (left <= 0 || S.Stopped)
                {
                    return false;
                }
                Monitor.Wait(S.Sync, left);
            }
            return true;
        }

        protected void Pause(int ms)
        {
            WaitUntil(() => false, ms);
        }

        protected void SendAll(byte[] frame)
        {
            foreach (var socket in Conns.Values)
            {
                Wire.Send(socket, frame);
            }
        }

        protected List<User> Answerers => Conns.Keys.Where(u => !Viewers[u] && Room.Member(u) != null).ToList();

        protected int[] Reward(int rank)
        {
            var table = S.Seed.Match.Rewards;
            return table.Count == 0 ? new[] { 0, 0 } : table[Math.Min(rank, table.Count) - 1];
        }

        protected object Totals(User u)
        {
            return new { TotalGold = (long)u.Gold, TotalExp = (long)u.Exp, u.Level, ExpToNextLevel = (long)S.ExpNeed(u.Level) };
        }

        public void Close()
        {
            _listener.Stop();
            foreach (var socket in _sockets)
            {
                socket.Close();
            }
        }

        private void Finish()
        {
            Ended = true;
            _listener.Stop();
            if (Room.Match == this)
            {
                Room.Match = null;
            }
            foreach (var m in Room.Members)
            {
                m.IsReady = false;
            }
            Array.Clear(Room.TeamReady);
            foreach (var m in Room.Members.Where(m => S.Online(m.User) == null).ToList())
            {
                _server.Lobby.Leave(m.User);
            }
        }

        protected abstract void Run();

        protected abstract void Joined(User user, bool reconnect);

        protected abstract void Handle(User user, JToken action, JObject data);
    }
}
