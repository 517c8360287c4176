// Stand-in for the game servers' stored data: the shape of seed.json, read once at start.
using System.Collections.Generic;

namespace GameServer
{
    public class Seed
    {
        public string Version;
        public int ExpFirst = 100;
        public int ExpStep = 50;
        public int MaxLevel = 100;
        public int CreateRoomMinLevel = 1;
        public int StartGold;
        public List<AccountSeed> Accounts = new List<AccountSeed>();
        public List<MapSeed> Maps = new List<MapSeed>();
        public List<ItemSeed> Items = new List<ItemSeed>();
        public List<GiftSeed> Gifts = new List<GiftSeed>();
        public List<QuestSeed> DailyQuests = new List<QuestSeed>();
        public List<AchievementSeed> Achievements = new List<AchievementSeed>();
        public List<int> MilestoneGiftGold = new List<int>();
        public List<NamedSeed> BookCategories = new List<NamedSeed>();
        public List<BookSeed> Books = new List<BookSeed>();
        public List<NamedSeed> RankingPeriods = new List<NamedSeed>();
        public List<RankingSeed> RankingCategories = new List<RankingSeed>();
        public List<NoticeSeed> Notifications = new List<NoticeSeed>();
        public List<LandSeed> Lands = new List<LandSeed>();
        public TypingSeed Typing = new TypingSeed();
        public MatchSeed Match = new MatchSeed();
        public List<SailingQuestionSeed> SailingQuestions = new List<SailingQuestionSeed>();
        public List<PersonSeed> People = new List<PersonSeed>();

        public class AccountSeed
        {
            public string UserName;
            public string Password;
            public string DisplayName;
            public int Level = 1;
            public int Exp;
            public int Gold;
            public int Wpm;
            public bool LobbyCreator;
            public string Description = "";
            public Dictionary<string, string> Equipment = new Dictionary<string, string>();
            public Dictionary<string, int> Items = new Dictionary<string, int>();
        }

        public class MapSeed
        {
            public string Id;
            public string Name;
            public string Description;
            public float[] Spawn = new float[3];
            public List<NpcSeed> Npcs = new List<NpcSeed>();
        }

        public class NpcSeed
        {
            public string Name;
            public double[] Pos = new double[4];
        }

        public class ItemSeed
        {
            public string ItemId;
            public string Name;
            public string Description = "";
            public string Category;
            public string Type;
            public int Tier;
            public int Index;
            public long Gold;
            public int Level = 1;
            public string Set = "";
            public bool Hot;
            public bool New;
            public bool Shop = true;
            public int[] Stats = new int[4];
        }

        public class GiftSeed
        {
            public string Id;
            public int Type;
            public int Amount;
            public int Index;
            public int RequireLevel = 1;
            public int Closeness;
        }

        public class QuestSeed
        {
            public int Type;
            public string Name;
            public string Description;
            public int Value;
            public int Exp;
            public int Gold;
        }

        public class AchievementSeed
        {
            public string Id;
            public string Name;
            public string Metric;
            public string Description;
            public int Image;
            public int Bg;
            public List<int> Limits = new List<int>();
            public int Gold;
            public int Exp;
        }

        public class NamedSeed
        {
            public string Id;
            public string Name;
            public int Days;
        }

        public class BookSeed
        {
            public string Id;
            public string Title;
            public string Author;
            public string Category;
            public int Pages;
            public int Gold;
        }

        public class RankingSeed
        {
            public string Name;
            public string Text;
            public string Metric;
            public bool Growth;
            public bool Quick;
        }

        public class NoticeSeed
        {
            public string Id;
            public string Title;
            public string Description;
        }

        public class LandSeed
        {
            public string Id;
            public int Index;
            public string Name;
            public int Level;
            public int Gold;
            public int Exp;
        }

        public class TypingSeed
        {
            public Dictionary<string, List<string>> Words = new Dictionary<string, List<string>>();
            public int ExamWords = 10;
            public int ExamPass = 7;
            public int ExamWordTime = 10;
            public int PracticeGold = 10;
            public int PracticeExp = 20;
            public int CertificateTime = 120;
            public int CertificateGold = 50;
            public int CertificateExp = 100;
            public int ExamStartHours = -1;
            public int ExamEndHours = 24;
            public List<string> Certificate = new List<string>();
        }

        public class MatchSeed
        {
            public int Questions = 5;
            public int AnswerMs = 15000;
            public int ConnectSeconds = 10;
            public int SailingQuestions = 4;
            public int SailingTime = 20;
            public int SailingScore = 10;
            public List<int[]> Rewards = new List<int[]>();
        }

        public class SailingQuestionSeed
        {
            public string Title;
            public string Description;
            public string Answer;
            public int Type;
        }

        // A person the test call asks for by name; Count is how many times they were asked for.
        public class PersonSeed
        {
            public string Name;
            public int Age;
            public int Count;
        }
    }
}
