// Stand-in for the room server's room record: settings, members, boats and the match being played.
using System.Collections.Generic;
using System.Linq;
using Brirovel.Common.DTO;
using Brirovel.Room;

namespace GameServer
{
    public class Room
    {
        public string Id;
        public int ShortId;
        public GameType Type;
        public string Name;
        public string Password = "";
        public string ConfigJson;
        public User Owner;
        public int Teams;
        public int PlayersPerTeam;
        public string RequiredItem;
        public List<Newtonsoft.Json.Linq.JObject> RewardItems;
        public int NumOfReward;
        public readonly List<Member> Members = new List<Member>();
        public bool[] TeamReady;
        public Match Match;

        public bool IsSailing => Type == GameType.SailingGame;

        public int Capacity => IsSailing ? Teams * PlayersPerTeam : Teams;

        public bool Full => Members.Count(m => !m.IsViewer) >= Capacity;

        public Member Member(User u)
        {
            return Members.FirstOrDefault(m => m.User == u);
        }

        public List<Member> Boat(int team)
        {
            return Members.Where(m => m.TeamId == team.ToString()).OrderBy(m => m.PositionIndex).ToList();
        }

        public object UserDto(Member m)
        {
            return new
            {
                UserId = m.User.Id,
                UserName = m.User.DisplayName,
                DisplayName = m.User.DisplayName,
                m.TeamId,
                CharacterIndex = 0,
                m.PositionIndex,
                m.IsCaptain,
                IsReady = m.IsReady || m.User == Owner,
                m.IsViewer,
                IsRoomOwner = m.User == Owner,
                CharacterEquipments = m.User.Equipment
            };
        }

        public List<object> UserDtos(IEnumerable<Member> members = null)
        {
            return (members ?? Members).Select(UserDto).ToList();
        }

        public object Info()
        {
            return new
            {
                RegionId = Type.ToString(),
                RoomName = Name,
                RoomId = Id,
                RoomOwner = Owner?.DisplayName ?? "",
                Password,
                GameType = Type,
                listUsers = UserDtos(),
                ListTeamInfos = Enumerable.Range(0, Teams).Select(t => new
                {
                    ListUserInTeam = Members.Where(m => m.TeamId == t.ToString()).Select(m => m.User.Id).ToList(),
                    TeamStatus = TeamReady[t] ? TeamStatus.READY : TeamStatus.NOT_READY,
                    RoomId = Id,
                    TeamId = t.ToString(),
                    TeamIndex = t.ToString(),
                    MaxPlayerInTeam = PlayersPerTeam,
                    MinPlayerInTeam = PlayersPerTeam
                }).ToList()
            };
        }

        public void Broadcast(MessageGroup group, object action, object data, State state)
        {
            foreach (var m in Members)
            {
                state.Online(m.User)?.Send(group, action, data);
            }
        }
    }
}
