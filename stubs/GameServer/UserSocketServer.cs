// Stand-in for the user socket server (TCP 1032): presence on the maps, pings, chat relay, room messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Brirovel.Common.Enum;
using Brirovel.Room;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class UserSocketServer
    {
        private readonly Server _server;
        private readonly TcpListener _listener;

        public UserSocketServer(Server server, int port)
        {
            _server = server;
            _listener = new TcpListener(IPAddress.Parse(server.Host), port);
            _listener.Start();
            Wire.Serve(_listener, S.Sync, "user socket", socket =>
            {
                var session = new Session { Socket = socket };
                S.Sessions.Add(session);
                return msg => Receive(session, msg);
            });
        }

        private State S => _server.State;

        public void Stop()
        {
            _listener.Stop();
            lock (S.Sync)
            {
                foreach (var s in S.Sessions)
                {
                    s.Socket.Close();
                }
            }
        }

        private void Receive(Session s, JObject msg)
        {
            if (msg == null)
            {
                Quit(s);
                S.Sessions.Remove(s);
                return;
            }
            var inner = Wire.Obj(Wire.Get(msg, "Data"));
            var action = Wire.Get(inner, "ActionType");
            var data = Wire.Obj(Wire.Get(inner, "Data"));
            switch (Wire.Enum<MessageGroup>(Wire.Get(msg, "MessageGroup")))
            {
                case MessageGroup.CONNECT:
                    Connect(s, Wire.Enum<UserConnectAction>(action), data);
                    break;
                case MessageGroup.GAME:
                    if (s.User != null)
                    {
                        _server.Lobby.Handle(s, Wire.Enum<UserGameAction>(action), data);
                    }
                    break;
                case MessageGroup.CHAT:
                    if (s.User != null)
                    {
                        Chat(s, Wire.Enum<UserChatAction>(action), data);
                    }
                    break;
            }
        }

        private IEnumerable<Session> OnMap(string mapId)
        {
            return S.Sessions.Where(o => o.User != null && !o.Closed && o.MapId == mapId && mapId != null);
        }

        private static object InMap(User u)
        {
            return new { UserId = u.Id, PlayerName = u.DisplayName, u.Level, CharacterEquipments = u.Equipment };
        }

        private void Connect(Session s, UserConnectAction action, JObject d)
        {
            if (action == UserConnectAction.PING)
            {
                s.Send(MessageGroup.CONNECT, UserConnectAction.PING, "");
                return;
            }
            if (action == UserConnectAction.LOGIN)
            {
                var token = Wire.Str(d, "access_token");
                var user = token != null && S.Tokens.TryGetValue(token, out var u) ? u : S.UserByName(Wire.Str(d, "DisplayName"));
                if (user == null)
                {
                    return;
                }
                foreach (var old in S.Sessions.Where(o => o != s && o.User == user && !o.Closed).ToList())
                {
                    LeaveMap(old);
                    old.Send(MessageGroup.CONNECT, UserConnectAction.ANOTHER_LOGIN, "");
                    old.Closed = true;
                }
                s.User = user;
                Equip(user, Wire.Get(d, "CharacterEquipments"));
                JoinMap(s, Wire.Str(d, "MapId"));
                _server.Lobby.Reconnect(s);
                return;
            }
            if (s.User == null || s.Closed)
            {
                return;
            }
            switch (action)
            {
                case UserConnectAction.JOIN_MAIN_SCREEN:
                    // Back on the map (the spectator's exit sends nothing else): out of a room whose match is over.
                    if (S.RoomOf(s.User)?.Match == null)
                    {
                        _server.Lobby.Leave(s.User);
                    }
                    JoinMap(s, s.MapId ?? _server.LastMap(s.User));
                    break;
                case UserConnectAction.LEAVE_MAIN_SCREEN:
                    LeaveMap(s);
                    break;
                case UserConnectAction.APPLICATION_QUIT:
                    Quit(s);
                    break;
                case UserConnectAction.UPDATE_EQUIPMENT:
                    Equip(s.User, Wire.Get(d, "CharacterEquipments"));
                    var dto = new { UserId = s.User.Id, s.User.DisplayName, CharacterEquipments = s.User.Equipment };
                    foreach (var o in s.MapId == null ? new[] { s } : OnMap(s.MapId))
                    {
                        o.Send(MessageGroup.CONNECT, action, dto);
                    }
                    break;
                case UserConnectAction.UPDATE_USER_INFO:
                    foreach (var o in OnMap(s.MapId))
                    {
                        o.Send(MessageGroup.CONNECT, action, new { UserId = s.User.Id, PlayerName = s.User.DisplayName, s.User.Level, CharacterEquipments = s.User.Equipment });
                    }
                    break;
            }
        }

        private void Equip(User u, JToken equipment)
        {
            if (equipment is JObject o)
            {
                foreach (var e in o.ToObject<Dictionary<BodyPositionEnum, string>>())
                {
                    if (e.Value != null && u.Items.ContainsKey(e.Value))
                    {
                        u.Equipment[e.Key] = e.Value;
                    }
                }
            }
        }

        private void JoinMap(Session s, string mapId)
        {
            if (mapId == null || S.Seed.Maps.All(m => m.Id != mapId))
            {
                return;
            }
            s.MapId = mapId;
            _server.LastMaps[s.User] = mapId;
            s.Send(MessageGroup.CONNECT, UserConnectAction.JOIN_MAIN_SCREEN, new { ListUserInMap = OnMap(mapId).Select(o => InMap(o.User)).ToList() });
            foreach (var o in OnMap(mapId).Where(o => o != s))
            {
                o.Send(MessageGroup.CONNECT, UserConnectAction.NEW_PLAYER, InMap(s.User));
            }
        }

        private void LeaveMap(Session s)
        {
            if (s.MapId == null)
            {
                return;
            }
            var map = s.MapId;
            s.MapId = null;
            _server.Relay(map)?.Drop(s.User.DisplayName);
            foreach (var o in OnMap(map))
            {
                o.Send(MessageGroup.CONNECT, UserConnectAction.LEAVE_MAIN_SCREEN, new { UserName = s.User.DisplayName });
            }
        }

        private void Quit(Session s)
        {
            if (s.User == null || s.Closed)
            {
                return;
            }
            LeaveMap(s);
            s.Closed = true;
            var room = S.RoomOf(s.User);
            if (room != null && room.Match == null)
            {
                _server.Lobby.Leave(s.User);
            }
        }

        private void Chat(Session s, UserChatAction action, JObject d)
        {
            var u = s.User;
            var text = Wire.Str(d, "Message") ?? "";
            var dto = new JObject
            {
                ["Sender"] = u.DisplayName,
                ["Message"] = text,
                ["UserSendLevel"] = u.Level,
                ["TimeSend"] = DateTime.UtcNow,
                ["Fittings"] = JObject.FromObject(u.Equipment)
            };
            IEnumerable<User> to;
            switch (action)
            {
                case UserChatAction.GLOBAL_CHAT:
                    to = S.Sessions.Where(o => o.User != null && !o.Closed).Select(o => o.User);
                    break;
                case UserChatAction.FRIEND_CHAT:
                    var friend = S.UserById(Wire.Str(d, "ReceiverId")) ?? S.UserByName(Wire.Str(d, "ReceiverId"));
                    if (friend == null)
                    {
                        return;
                    }
                    dto["ReceiverId"] = friend.Id;
                    var index = S.Chats.Count(c => State.PairKey(c.From, c.To) == State.PairKey(u.Id, friend.Id)) + 1;
                    S.Chats.Add(new State.ChatMessage { From = u.Id, To = friend.Id, Text = text, Time = DateTime.UtcNow, Index = index });
                    to = new[] { friend, u };
                    break;
                case UserChatAction.ROOM_CHAT:
                    var room = S.RoomOf(u);
                    if (room == null)
                    {
                        return;
                    }
                    dto["RoomId"] = room.Id;
                    to = room.Members.Select(m => m.User);
                    break;
                default:
                    var own = S.RoomOf(u);
                    var team = Wire.Str(d, "TeamId") ?? own?.Member(u).TeamId;
                    if (own == null)
                    {
                        return;
                    }
                    dto["RoomId"] = own.Id;
                    dto["TeamId"] = team;
                    to = own.Members.Where(m => m.TeamId == team).Select(m => m.User);
                    break;
            }
            foreach (var target in to.Distinct().ToList())
            {
                S.Online(target)?.Send(MessageGroup.CHAT, action, dto);
            }
        }
    }
}
