// Stand-in for the game servers' account record: one player and everything kept about them.
using System;
using System.Collections.Generic;
using Brirovel.Common.Enum;

namespace GameServer
{
    public class User
    {
        public string Id;
        public string UserName;
        public string Password;
        public string DisplayName;
        public string DeviceId;
        public string Description = "";
        public int Level = 1;
        public int Exp;
        public int Gold;
        public int Silver;
        public int Wpm;
        public int AvatarFrame;
        public int TypingLevel;
        public bool LobbyCreator;
        public Dictionary<string, float[]> Positions = new Dictionary<string, float[]>();
        public Dictionary<BodyPositionEnum, string> Equipment = new Dictionary<BodyPositionEnum, string>();
        public Dictionary<string, int> Items = new Dictionary<string, int>();
        public Dictionary<string, DateTime> ItemsReceived = new Dictionary<string, DateTime>();
        public DateTime Created = DateTime.UtcNow;
        public Dictionary<string, int> Books = new Dictionary<string, int>();
        public HashSet<string> LikedBy = new HashSet<string>();
        public HashSet<string> Lands = new HashSet<string>();
        public Dictionary<string, int> Stats = new Dictionary<string, int>();
        public Dictionary<string, int> Claimed = new Dictionary<string, int>();
        public bool[] MilestoneGifts = new bool[4];
        public string QuestDay = "";
        public Dictionary<int, int> QuestProgress = new Dictionary<int, int>();
        public HashSet<int> QuestReceived = new HashSet<int>();
        public HashSet<string> VisitedNpcs = new HashSet<string>();
        public List<(DateTime Time, string Kind, int Delta)> Events = new List<(DateTime, string, int)>();

        public bool HasCharacter => Equipment.Count >= 4;

        public int Stat(string key)
        {
            return Stats.TryGetValue(key, out var v) ? v : 0;
        }

        public void Count(string key, int delta = 1)
        {
            Stats[key] = Stat(key) + delta;
        }
    }
}
