// Stand-in for the room server: rooms per region, seats, boats, invites, ready flags and match start.
using System;
using System.Collections.Generic;
using System.Linq;
using Brirovel.Common.Enum;
using Brirovel.Room;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Lobby
    {
        // Client's MessageCode and ResponseInvite values (src/MessageCode.cs, src/ResponseInvite.cs).
        private const int CodeNone = 0;
        private const int CodeFullRoom = 1;
        private const int CodeWrongPassword = 2;
        private const int CodeFullTeam = 3;
        private const int CodeInOtherTeam = 5;
        private const int InviteFree = 0;
        private const int InviteOffline = 1;
        private const int InviteSameRoom = 2;
        private const int InviteOtherRoom = 3;
        private const int InviteAccept = 4;
        private readonly Server _server;

        public Lobby(Server server)
        {
            _server = server;
        }

        private State S => _server.State;

        public void Handle(Session s, UserGameAction action, JObject d)
        {
            var u = s.User;
            var room = S.RoomOf(u);
            var member = room?.Member(u);
            switch (action)
            {
                case UserGameAction.REQUEST_JOIN_ROOM:
                    Join(u, S.Rooms.FirstOrDefault(r => r.Id == Wire.Str(d, "RoomId")), Wire.Str(d, "Password") ?? "", true);
                    break;
                case UserGameAction.QUICK_JOIN:
                    var open = S.Rooms.FirstOrDefault(r => r.Type.ToString() == Wire.Str(d, "RegionId") && r.Match == null
                        && r.Password == "" && r.RequiredItem == null && !r.Full && r.Member(u) == null);
                    if (open == null)
                    {
                        s.Send(MessageGroup.GAME, UserGameAction.QUICK_JOIN, new { Message = "Hiện chưa có phòng nào đang chờ, hãy tạo phòng mới nhé!" });
                    }
                    else
                    {
                        Join(u, open, "", false);
                    }
                    break;
                case UserGameAction.MEMBER_LEFT_ROOM:
                    Leave(u);
                    break;
                case UserGameAction.REQUEST_JOIN_TEAM:
                    if (member != null && int.TryParse(Wire.Str(d, "TeamId"), out var team) && team >= 0 && team < room.Teams)
                    {
                        JoinTeam(room, member, team);
                    }
                    break;
                case UserGameAction.MEMBER_LEFT_TEAM:
                    if (member != null && member.TeamId != "-1")
                    {
                        LeaveTeam(room, member);
                    }
                    break;
                case UserGameAction.INVITE_CAPTAIN:
                    var mate = room?.Member(S.UserById(Wire.Str(d, "UserIdWasInvited")));
                    if (member != null && member.IsCaptain && mate != null && mate.TeamId == member.TeamId)
                    {
                        (member.PositionIndex, mate.PositionIndex) = (mate.PositionIndex, member.PositionIndex);
                        member.IsCaptain = false;
                        mate.IsCaptain = true;
                        room.Broadcast(MessageGroup.GAME, action, new { listUserInTeam = room.UserDtos(room.Boat(int.Parse(member.TeamId))) }, S);
                    }
                    break;
                case UserGameAction.INVITE_JOIN_TEAM:
                    var guest = S.UserById(Wire.Str(d, "ReceiverId"));
                    if (member != null && guest != null && room.Member(guest) != null)
                    {
                        S.Online(guest)?.Send(MessageGroup.GAME, action, new { SenderUserName = u.DisplayName, TeamId = Wire.Str(d, "TeamId") ?? member.TeamId });
                    }
                    break;
                case UserGameAction.INVITE_JOIN_ROOM:
                    Invite(s, room, d);
                    break;
                case UserGameAction.JOIN_ROOM_RESPONSE:
                    var target = S.Rooms.FirstOrDefault(r => r.Id == Wire.Str(d, "RoomId"));
                    bool accept = (bool?)Wire.Get(d, "IsAccept") == true && target != null;
                    if (accept)
                    {
                        Join(u, target, "", false);
                    }
                    var sender = S.UserById(Wire.Str(d, "SenderId"));
                    int answer = accept ? InviteAccept : (bool?)Wire.Get(d, "IsDecline") == true ? InviteFree : InviteOtherRoom;
                    S.Online(sender)?.Send(MessageGroup.GAME, UserGameAction.RESULT_INVITE, new { ReceiverName = u.DisplayName, ResponseInvite = answer });
                    break;
                case UserGameAction.READY_PLAY_GAME:
                    if (member == null || room.Match != null)
                    {
                        break;
                    }
                    if (room.IsSailing)
                    {
                        if (int.TryParse(Wire.Str(d, "TeamId") ?? member.TeamId, out var boat) && boat >= 0 && boat < room.Teams)
                        {
                            room.TeamReady[boat] = !room.TeamReady[boat];
                            room.Broadcast(MessageGroup.GAME, action, new { TeamId = boat.ToString(), IsReady = room.TeamReady[boat] }, S);
                        }
                    }
                    else
                    {
                        member.IsReady = !member.IsReady;
                        room.Broadcast(MessageGroup.GAME, action, new { u.DisplayName, member.IsReady }, S);
                    }
                    break;
                case UserGameAction.START_GAME:
                    if (room != null && room.Owner == u && room.Match == null)
                    {
                        Start(room, Wire.Get(d, "ListUserIdReady")?.ToObject<List<string>>() ?? new List<string>());
                    }
                    break;
                case UserGameAction.REQUEST_LIST_FRIEND:
                    s.Send(MessageGroup.GAME, action, new
                    {
                        ListFriendsUser = S.FriendsOf(u).Select(f => new
                        {
                            userId = f.Id,
                            userName = f.DisplayName,
                            displayName = f.DisplayName,
                            CharacterIndex = 0,
                            userState = InviteState(f, room)
                        }).ToList()
                    });
                    break;
            }
        }

        private int InviteState(User f, Room room)
        {
            var other = S.RoomOf(f);
            if (S.Online(f) == null)
            {
                return InviteOffline;
            }
            return other == null ? InviteFree : other == room ? InviteSameRoom : InviteOtherRoom;
        }

        private void Invite(Session s, Room room, JObject d)
        {
            room = S.Rooms.FirstOrDefault(r => r.Id == Wire.Str(d, "roomId")) ?? room;
            if (room == null)
            {
                return;
            }
            foreach (var item in (Wire.Get(d, "listUserIdReceiver") as JArray ?? new JArray()).OfType<JObject>())
            {
                var f = S.UserById(Wire.Str(item, "UserId")) ?? S.UserByName(Wire.Str(item, "DisplayName"));
                if (f == null)
                {
                    continue;
                }
                int state = InviteState(f, room);
                if (state == InviteFree)
                {
                    S.Online(f).Send(MessageGroup.GAME, UserGameAction.INVITE_JOIN_ROOM, new
                    {
                        RoomId = room.Id,
                        RoomName = room.Name,
                        UserIdSend = s.User.Id,
                        DisplayNameSend = s.User.DisplayName
                    });
                }
                else
                {
                    s.Send(MessageGroup.GAME, UserGameAction.RESULT_INVITE, new { ReceiverName = f.DisplayName, ResponseInvite = state });
                }
            }
        }

        public JObject Create(User u, JObject body)
        {
            var typeToken = Wire.Get(body, "gameType");
            var type = typeToken != null ? Wire.Enum<GameType>(typeToken) : Enum.TryParse<GameType>(Wire.Str(body, "regionId"), out var t) ? t : GameType.None;
            var required = S.Item(Wire.Str(body, "RequiredItem"))?.ItemId;
            var name = Wire.Str(body, "roomName");
            if (type == GameType.None || string.IsNullOrWhiteSpace(name) || !string.IsNullOrEmpty(Wire.Str(body, "RequiredItem")) && (required == null || !u.Items.ContainsKey(required)))
            {
                return null;
            }
            Leave(u);
            var config = Wire.Obj(Wire.Get(body, "configJson"));
            var room = new Room
            {
                Id = Guid.NewGuid().ToString(),
                ShortId = S.NextShortId(),
                Type = type,
                Name = name,
                Password = Wire.Str(body, "password") ?? "",
                Owner = u,
                RequiredItem = required,
                RewardItems = (Wire.Get(body, "ListRewardItem") as JArray)?.OfType<JObject>().Where(r => S.Item(Wire.Str(r, "Id")) != null)
                    .Select(r => JObject.FromObject(new { Id = Wire.Str(r, "Id"), S.Item(Wire.Str(r, "Id")).Index, Amount = Math.Max(1, (int?)Wire.Get(r, "Amount") ?? 1) })).ToList(),
                NumOfReward = (int?)Wire.Get(body, "NumOfReward") ?? 0
            };
            int teams = (int?)Wire.Get(config, "Team") ?? 2;
            if (room.IsSailing)
            {
                room.Teams = Math.Clamp(teams, 1, 4);
                room.PlayersPerTeam = Math.Clamp((int?)Wire.Get(config, "PlayersPerTeam") ?? 3, 3, 6);
            }
            else
            {
                room.Teams = Math.Clamp(teams, 1, 6);
                room.PlayersPerTeam = 1;
            }
            config["Team"] = room.Teams;
            config["PlayersPerTeam"] = room.PlayersPerTeam;
            room.ConfigJson = config.ToString(Newtonsoft.Json.Formatting.None);
            room.TeamReady = new bool[room.Teams];
            bool viewer = !room.IsSailing && (bool?)Wire.Get(config, "IsOnlyViewer") == true;
            room.Members.Add(new Member { User = u, IsViewer = viewer, TeamId = room.IsSailing || viewer ? "-1" : "0" });
            S.Rooms.Add(room);
            return ListItem(room);
        }

        public JObject ListItem(Room r)
        {
            var ticket = S.Item(r.RequiredItem);
            return JObject.FromObject(new
            {
                regionId = r.Type.ToString(),
                roomId = r.Id,
                roomOwner = r.Owner?.DisplayName,
                roomName = r.Name,
                password = r.Password,
                PlayerIndex = 0,
                gameType = (int)r.Type,
                configJson = r.ConfigJson,
                currentPlayer = r.Members.Count(m => !m.IsViewer),
                maxPlayer = r.Capacity,
                RoomSize = r.Capacity,
                requireItem = ticket == null ? null : new { Id = "m-" + ticket.ItemId, ticket.Index, ticket.Name },
                shortId = r.ShortId
            });
        }

        private void Join(User u, Room room, string password, bool checkPassword)
        {
            var s = S.Online(u);
            if (room == null || room.Match != null)
            {
                s?.Send(MessageGroup.GAME, UserGameAction.REJECT_JOIN_ROOM, (int)(room == null ? MessageCodeGameEnum.CANNOT_JOIN_ROOM : MessageCodeGameEnum.ROOM_NOT_OPEN));
                return;
            }
            if (room.Member(u) == null)
            {
                int fail = checkPassword && room.Password != "" && room.Password != password ? CodeWrongPassword : room.Full ? CodeFullRoom : CodeNone;
                if (fail != CodeNone)
                {
                    s?.Send(MessageGroup.GAME, UserGameAction.MEMBER_JOINED_ROOM, new { Status = EnumStatus.FAILED, Message = fail, GameType = room.Type, RoomInfo = room.Info() });
                    return;
                }
                if (room.RequiredItem != null && !u.Items.ContainsKey(room.RequiredItem))
                {
                    s?.Send(MessageGroup.GAME, UserGameAction.REJECT_JOIN_ROOM, (int)MessageCodeGameEnum.CANNOT_JOIN_ROOM);
                    return;
                }
                Leave(u);
                var member = new Member { User = u };
                if (room.IsSailing)
                {
                    member.PositionIndex = FreeChair(room);
                }
                else
                {
                    member.PositionIndex = Enumerable.Range(0, room.Teams).First(i => room.Members.All(m => m.IsViewer || m.PositionIndex != i));
                    member.TeamId = member.PositionIndex.ToString();
                }
                room.Members.Add(member);
            }
            room.Broadcast(MessageGroup.GAME, UserGameAction.MEMBER_JOINED_ROOM, new { Status = EnumStatus.SUCCESS, Message = CodeNone, GameType = room.Type, RoomInfo = room.Info() }, S);
        }

        private static int FreeChair(Room room)
        {
            int chair = 0;
            while (room.Members.Any(m => m.TeamId == "-1" && m.PositionIndex == chair))
            {
                chair++;
            }
            return chair;
        }

        public void Leave(User u)
        {
            var room = S.RoomOf(u);
            var member = room?.Member(u);
            if (member == null)
            {
                return;
            }
            if (member.TeamId != "-1" && room.IsSailing)
            {
                LeaveTeam(room, member);
            }
            room.Members.Remove(member);
            if (room.Members.Count == 0)
            {
                room.Match?.Close();
                S.Rooms.Remove(room);
                return;
            }
            string newOwner = "";
            if (room.Owner == u)
            {
                room.Owner = room.Members.FirstOrDefault(m => !m.IsViewer)?.User ?? room.Members[0].User;
                newOwner = room.Owner.DisplayName;
            }
            room.Broadcast(MessageGroup.GAME, UserGameAction.MEMBER_LEFT_ROOM, new { listUsers = room.UserDtos(), RoomOwnerName = newOwner }, S);
        }

        private void JoinTeam(Room room, Member member, int team)
        {
            var boat = room.Boat(team);
            int fail = member.TeamId == team.ToString() ? -1 : member.TeamId != "-1" ? CodeInOtherTeam : boat.Count >= room.PlayersPerTeam ? CodeFullTeam : CodeNone;
            if (fail == -1)
            {
                return;
            }
            var name = member.User.DisplayName;
            if (fail != CodeNone)
            {
                S.Online(member.User)?.Send(MessageGroup.GAME, UserGameAction.REJECT_JOIN_TEAM, new
                {
                    IsSuccess = false, TeamId = team.ToString(), UserName = name, PositionIndex = -1, RoomId = room.Id, Message = fail
                });
                return;
            }
            member.TeamId = team.ToString();
            member.PositionIndex = Enumerable.Range(0, room.PlayersPerTeam).First(i => boat.All(m => m.PositionIndex != i));
            member.IsCaptain = member.PositionIndex == 0;
            room.Broadcast(MessageGroup.GAME, UserGameAction.MEMBER_JOINED_TEAM, new
            {
                IsSuccess = true, member.TeamId, UserName = name, member.PositionIndex, RoomId = room.Id, Message = CodeNone
            }, S);
        }

        private void LeaveTeam(Room room, Member member)
        {
            int team = int.Parse(member.TeamId);
            var captain = "";
            if (member.IsCaptain)
            {
                var next = room.Boat(team).FirstOrDefault(m => m != member);
                if (next != null)
                {
                    next.PositionIndex = 0;
                    next.IsCaptain = true;
                    captain = next.User.DisplayName;
                }
            }
            member.IsCaptain = false;
            member.PositionIndex = FreeChair(room);
            member.TeamId = "-1";
            if (room.TeamReady[team])
            {
                room.TeamReady[team] = false;
                room.Broadcast(MessageGroup.GAME, UserGameAction.READY_PLAY_GAME, new { TeamId = team.ToString(), IsReady = false }, S);
            }
            room.Broadcast(MessageGroup.GAME, UserGameAction.MEMBER_LEFT_TEAM, new
            {
                TeamId = team.ToString(), UserName = member.User.DisplayName, member.PositionIndex, CaptainName = captain
            }, S);
        }

        private void Start(Room room, List<string> ready)
        {
            List<User> players;
            if (room.IsSailing)
            {
                var unready = Enumerable.Range(0, room.Teams).FirstOrDefault(t => !room.TeamReady[t] || room.Boat(t).Count == 0, -1);
                if (unready >= 0)
                {
                    S.Online(room.Owner)?.Send(MessageGroup.GAME, UserGameAction.START_GAME_FAIL, "\"" + (unready + 1) + "\"");
                    return;
                }
                players = room.Members.Select(m => m.User).ToList();
                room.Match = new SailingMatch(_server, room, players);
            }
            else
            {
                players = room.Members.Where(m => m.User == room.Owner || ready.Contains(m.User.Id, StringComparer.OrdinalIgnoreCase)).Select(m => m.User).ToList();
                foreach (var m in room.Members.Where(m => !players.Contains(m.User)))
                {
                    S.Online(m.User)?.Send(MessageGroup.CONNECT, UserConnectAction.NOT_READY, "");
                }
                room.Match = new MathMatch(_server, room, players);
            }
            foreach (var p in players)
            {
                S.Online(p)?.Send(MessageGroup.GAME, UserGameAction.ANNOUNCE_PORT_GAME, new
                {
                    Host = _server.Host,
                    Port = room.Match.Port.ToString(),
                    Message = "",
                    Status = EnumStatus.SUCCESS,
                    ListUserIdReady = players.Select(x => x.Id).ToList()
                });
            }
        }

        public void Reconnect(Session s)
        {
            var room = S.RoomOf(s.User);
            var match = room?.Match;
            if (match == null || match.Ended || !match.Players.Contains(s.User) || match.Conns.ContainsKey(s.User) || room.IsSailing)
            {
                return;
            }
            s.Send(MessageGroup.CONNECT, UserConnectAction.RECONNECT, new
            {
                RoomId = room.Id,
                room.Password,
                GameType = room.Type,
                match.Port,
                Host = _server.Host,
                RoomOwner = room.Owner.DisplayName,
                RoomName = room.Name,
                room.Member(s.User).IsViewer
            });
        }
    }
}
