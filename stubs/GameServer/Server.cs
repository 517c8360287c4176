// Stand-in for the game's servers as one object: REST, user socket, game sockets and UDP relays on one IP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;

namespace GameServer
{
    public class Server : IDisposable
    {
        public const int UserSocketPort = 1032;
        public readonly State State;
        public readonly string Host;
        public readonly int RestPort;
        public readonly Lobby Lobby;
        public readonly Dictionary<User, string> LastMaps = new Dictionary<User, string>();
        private readonly Dictionary<string, UdpRelay> _relays = new Dictionary<string, UdpRelay>();
        private readonly Rest _rest;
        private readonly UserSocketServer _users;

        private Server(string host, int restPort, string seedPath)
        {
            Host = host;
            var path = seedPath ?? Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location) ?? ".", "seed.json");
            State = new State(JsonConvert.DeserializeObject<Seed>(File.ReadAllText(path)));
            Lobby = new Lobby(this);
            if (restPort == 0)
            {
                var probe = new TcpListener(IPAddress.Parse(host), 0);
                probe.Start();
                restPort = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            RestPort = restPort;
            foreach (var map in State.Seed.Maps)
            {
                _relays[map.Id] = new UdpRelay(this, map.Id);
            }
            _users = new UserSocketServer(this, UserSocketPort);
            _rest = new Rest(this, restPort);
        }

        public string RestBase => "http://" + Host + ":" + RestPort;

        public static Server Start(string host = "127.0.0.1", int restPort = 0, string seedPath = null)
        {
            return new Server(host, restPort, seedPath);
        }

        public string WriteConfig(string dir)
        {
            var file = Path.Combine(dir, "config.txt");
            File.WriteAllLines(file, new[] { RestBase, Host, RestBase + "/", RestBase });
            return file;
        }

        public User User(string userName)
        {
            lock (State.Sync)
            {
                return State.Users.FirstOrDefault(u => u.UserName.Equals(userName, StringComparison.OrdinalIgnoreCase));
            }
        }

        public UdpRelay Relay(string mapId)
        {
            return mapId != null && _relays.TryGetValue(mapId, out var relay) ? relay : null;
        }

        public string LastMap(User u)
        {
            return LastMaps.TryGetValue(u, out var map) ? map : null;
        }

        public void Dispose()
        {
            lock (State.Sync)
            {
                State.Stopped = true;
                foreach (var room in State.Rooms)
                {
                    room.Match?.Close();
                }
                System.Threading.Monitor.PulseAll(State.Sync);
            }
            _rest.Stop();
            _users.Stop();
            foreach (var relay in _relays.Values)
            {
                relay.Stop();
            }
        }
    }
}
