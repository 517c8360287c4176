// Stand-in for the game servers' database: every account, relation, message and room, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Brirovel.Common.Enum;

namespace GameServer
{
    public class State
    {
        public readonly object Sync = new object();
        public readonly Seed Seed;
        public string Version;
        public bool Stopped;
        public DateTime ExamStart;
        public DateTime ExamEnd;
        public readonly List<User> Users = new List<User>();
        public readonly Dictionary<string, User> Tokens = new Dictionary<string, User>();
        public readonly Dictionary<string, Seed.ItemSeed> Items;
        public readonly List<FriendRequest> Requests = new List<FriendRequest>();
        public readonly Dictionary<string, DateTime> Friends = new Dictionary<string, DateTime>();
        public readonly List<GiftRecord> Gifts = new List<GiftRecord>();
        public readonly List<ChatMessage> Chats = new List<ChatMessage>();
        public readonly List<Room> Rooms = new List<Room>();
        public readonly List<Session> Sessions = new List<Session>();
        private readonly Random _random = new Random();
        private int _shortId;

        public class FriendRequest
        {
            public string From;
            public string To;
            public string Message;
        }

        public class GiftRecord
        {
            public string From;
            public string To;
            public Seed.GiftSeed Gift;
            public DateTime Time;
            public bool Received;
        }

        public class ChatMessage
        {
            public string From;
            public string To;
            public string Text;
            public DateTime Time;
            public int Index;
            public bool Read;
        }

        public State(Seed seed)
        {
            Seed = seed;
            Version = seed.Version;
            ExamStart = DateTime.UtcNow.AddHours(seed.Typing.ExamStartHours);
            ExamEnd = DateTime.UtcNow.AddHours(seed.Typing.ExamEndHours);
            Items = seed.Items.ToDictionary(i => i.ItemId);
            foreach (var a in seed.Accounts)
            {
                var u = NewUser(a.UserName, a.Password);
                u.DisplayName = a.DisplayName;
                u.Level = a.Level;
                u.Exp = a.Exp;
                u.Gold = a.Gold;
                u.Wpm = a.Wpm;
                u.LobbyCreator = a.LobbyCreator;
                u.Description = a.Description;
                foreach (var e in a.Equipment)
                {
                    u.Equipment[Enum.Parse<BodyPositionEnum>(e.Key)] = e.Value;
                    u.Items[e.Value] = 1;
                }
                foreach (var i in a.Items)
                {
                    u.Items[i.Key] = i.Value;
                }
            }
        }

        public User NewUser(string userName, string password)
        {
            var u = new User { Id = Guid.NewGuid().ToString(), UserName = userName, Password = password };
            Users.Add(u);
            return u;
        }

        public string NewToken(User u)
        {
            var token = Guid.NewGuid().ToString("N");
            Tokens[token] = u;
            return token;
        }

        public User UserById(string id)
        {
            return id == null ? null : Users.FirstOrDefault(u => u.Id.Equals(id, StringComparison.OrdinalIgnoreCase));
        }

        public User UserByName(string displayName)
        {
            return displayName == null ? null : Users.FirstOrDefault(u => string.Equals(u.DisplayName, displayName, StringComparison.OrdinalIgnoreCase));
        }

        public Session Online(User u)
        {
            return Sessions.LastOrDefault(s => s.User == u && !s.Closed);
        }

        public Seed.ItemSeed Item(string id)
        {
            return id != null && Items.TryGetValue(id.StartsWith("m-") ? id.Substring(2) : id, out var item) ? item : null;
        }

        public int NextShortId()
        {
            return ++_shortId;
        }

        public int Random(int max)
        {
            return _random.Next(max);
        }

        public int ExpNeed(int level)
        {
            return Seed.ExpFirst + Seed.ExpStep * (level - 1);
        }

        public void AddGold(User u, int delta)
        {
            u.Gold += delta;
            u.Events.Add((DateTime.UtcNow, "gold", delta));
            if (delta > 0)
            {
                u.Count("goldEarned", delta);
            }
        }

        public void AddExp(User u, int delta)
        {
            u.Exp += delta;
            u.Events.Add((DateTime.UtcNow, "exp", delta));
            while (u.Level < Seed.MaxLevel && u.Exp >= ExpNeed(u.Level))
            {
                u.Exp -= ExpNeed(u.Level);
                u.Level++;
                u.Events.Add((DateTime.UtcNow, "level", 1));
            }
        }

        public void SetWpm(User u, int wpm)
        {
            if (wpm > u.Wpm)
            {
                u.Events.Add((DateTime.UtcNow, "wpm", wpm - u.Wpm));
                u.Wpm = wpm;
            }
        }

        public void AddItem(User u, string itemId, int amount)
        {
            u.Items[itemId] = (u.Items.TryGetValue(itemId, out var n) ? n : 0) + amount;
            u.ItemsReceived.TryAdd(itemId, DateTime.UtcNow);
            if (u.Items[itemId] <= 0)
            {
                u.Items.Remove(itemId);
                u.ItemsReceived.Remove(itemId);
            }
        }

        public void ResetQuests(User u)
        {
            var today = DateTime.UtcNow.ToString("yyyy-MM-dd");
            if (u.QuestDay != today)
            {
                u.QuestDay = today;
                u.QuestProgress.Clear();
                u.QuestReceived.Clear();
                u.VisitedNpcs.Clear();
            }
        }

        public void Quest(User u, int type, int delta = 1)
        {
            ResetQuests(u);
            u.QuestProgress[type] = (u.QuestProgress.TryGetValue(type, out var v) ? v : 0) + delta;
        }

        public static string PairKey(string a, string b)
        {
            return string.CompareOrdinal(a, b) < 0 ? a + "|" + b : b + "|" + a;
        }

        public bool IsFriend(User a, User b)
        {
            return Friends.ContainsKey(PairKey(a.Id, b.Id));
        }

        public int Relationship(User me, User other)
        {
            if (IsFriend(me, other))
            {
                return 3;
            }
            if (Requests.Any(r => r.From == me.Id && r.To == other.Id))
            {
                return 1;
            }
            return Requests.Any(r => r.From == other.Id && r.To == me.Id) ? 2 : 0;
        }

        public IEnumerable<User> FriendsOf(User u)
        {
            return Users.Where(o => o != u && IsFriend(u, o));
        }

        public Room RoomOf(User u)
        {
            return Rooms.FirstOrDefault(r => r.Member(u) != null);
        }
    }
}
