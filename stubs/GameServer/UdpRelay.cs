// Stand-in for the position sync server: one UDP port per map, relaying each datagram to the map's other players.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class UdpRelay
    {
        private readonly Server _server;
        private readonly string _mapId;
        private readonly UdpClient _udp;
        private bool _stopped;
        private readonly Dictionary<string, IPEndPoint> _endpoints = new Dictionary<string, IPEndPoint>(StringComparer.OrdinalIgnoreCase);

        public UdpRelay(Server server, string mapId)
        {
            _server = server;
            _mapId = mapId;
            _udp = new UdpClient(new IPEndPoint(IPAddress.Parse(server.Host), 0));
            Port = ((IPEndPoint)_udp.Client.LocalEndPoint).Port;
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public int Port { get; }

        public void Drop(string name)
        {
            lock (_endpoints)
            {
                _endpoints.Remove(name);
            }
        }

        public void Stop()
        {
            _stopped = true;
            _udp.Close();
        }

        private void Loop()
        {
            while (true)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                byte[] data;
                try
                {
                    data = _udp.Receive(ref from);
                }
                catch (Exception)
                {
                    if (_stopped)
                    {
                        return;
                    }
                    continue;
                }
                var name = PlayerName(data);
                HashSet<string> onMap;
                lock (_server.State.Sync)
                {
                    onMap = _server.State.Sessions.Where(s => s.User != null && !s.Closed && s.MapId == _mapId)
                        .Select(s => s.User.DisplayName).ToHashSet(StringComparer.OrdinalIgnoreCase);
                }
                if (name == null || !onMap.Contains(name))
                {
                    continue;
                }
                List<IPEndPoint> targets;
                lock (_endpoints)
                {
                    _endpoints[name] = from;
                    targets = _endpoints.Where(e => !e.Key.Equals(name, StringComparison.OrdinalIgnoreCase) && onMap.Contains(e.Key)).Select(e => e.Value).ToList();
                }
                foreach (var target in targets)
                {
                    try
                    {
                        _udp.Send(data, data.Length, target);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        // Frame: [int32 length][type 5][protobuf SyncInput][int16 9509]; field 1 of SyncInput is PlayerName.
        private static string PlayerName(byte[] data)
        {
            if (data.Length < 7 || BitConverter.ToInt32(data, 0) != data.Length - 7 || BitConverter.ToInt16(data, data.Length - 2) != 9509)
            {
                return null;
            }
            int pos = 5, end = data.Length - 2;
            while (pos < end)
            {
                ulong tag = Varint(data, ref pos);
                switch ((int)(tag & 7))
                {
                    case 0:
                        Varint(data, ref pos);
                        break;
                    case 1:
                        pos += 8;
                        break;
                    case 2:
                        int len = (int)Varint(data, ref pos);
                        if (tag >> 3 == 1 && pos + len <= end)
                        {
                            return Encoding.UTF8.GetString(data, pos, len);
                        }
                        pos += len;
                        break;
                    case 5:
                        pos += 4;
                        break;
                    default:
                        return null;
                }
            }
            return null;
        }

        private static ulong Varint(byte[] data, ref int pos)
        {
            ulong value = 0;
            for (int shift = 0; pos < data.Length && shift < 64; shift += 7)
            {
                byte b = data[pos++];
                value |= (ulong)(b & 0x7F) << shift;
                if ((b & 0x80) == 0)
                {
                    break;
                }
            }
            return value;
        }
    }
}
