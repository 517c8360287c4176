// Stand-in for the math-battle / online-typing game server: questions, scored answers, the scoreboard.
using System;
using System.Collections.Generic;
using System.Linq;
using Brirovel.Room;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class MathMatch : Match
    {
        private readonly Dictionary<User, int> _score = new Dictionary<User, int>();
        private readonly Dictionary<User, int> _time = new Dictionary<User, int>();
        private readonly Dictionary<User, int> _chars = new Dictionary<User, int>();
        private readonly HashSet<User> _answered = new HashSet<User>();
        private Guid _questionId;
        private string _question;
        private string _answer;
        private DateTime _asked;
        private int _index;
        private int _total;

        public MathMatch(Server server, Room room, List<User> players) : base(server, room, players)
        {
        }

        private byte[] Frame(GameAction action, object data)
        {
            return Wire.Frame(1, new { MessageGroup = MessageGroup.GAME, Data = new { GameType = Room.Type, Data = new { ActionType = action, Data = data } } });
        }

        protected override void Run()
        {
            var m = S.Seed.Match;
            _total = m.Questions;
            if (!WaitUntil(() => Players.All(Conns.ContainsKey), m.ConnectSeconds * 1000))
            {
                var missing = Players.First(p => !Conns.ContainsKey(p));
                foreach (var p in Players)
                {
                    S.Online(p)?.Send(MessageGroup.GAME, UserGameAction.START_GAME_FAIL, "\"" + missing.DisplayName + "\"");
                }
                return;
            }
            if (Room.RequiredItem != null)
            {
                foreach (var p in Answerers.Where(p => p.Items.ContainsKey(Room.RequiredItem)))
                {
                    S.AddItem(p, Room.RequiredItem, -1);
                }
            }
            SendAll(Frame(GameAction.START_SUCCESSFULL, new { ListUserConnectGame = Conns.Keys.Select(u => u.Id.ToLower()).ToList() }));
            Pause(1000);
            for (_index = 0; _index < _total && Answerers.Count > 0; _index++)
            {
                NewQuestion();
                SendAll(Frame(GameAction.SEND_QUESTION, new { Id = _questionId, Question = _question, TimeToAnswer = m.AnswerMs }));
                WaitUntil(() => Answerers.All(_answered.Contains), m.AnswerMs + 1500);
                Pause(2500);
            }
            var board = ScoreBoard(true);
            SendAll(Frame(GameAction.END_GAME, board));
        }

        private void NewQuestion()
        {
            _questionId = Guid.NewGuid();
            _answered.Clear();
            _asked = DateTime.UtcNow;
            if (Room.Type == GameType.TypingGame)
            {
                var config = JObject.Parse(Room.ConfigJson ?? "{}");
                var words = S.Seed.Typing.Words;
                var lang = Wire.Enum<LanguageType>(Wire.Get(config, "Language")).ToString();
                var list = words.TryGetValue(lang, out var l) ? l : words.Values.First();
                _question = _answer = list[S.Random(list.Count)];
                return;
            }
            int a = S.Random(20) + 1, b = S.Random(20) + 1;
            switch (S.Random(3))
            {
                case 0:
                    _question = a + " + " + b;
                    _answer = (a + b).ToString();
                    break;
                case 1:
                    _question = Math.Max(a, b) + " - " + Math.Min(a, b);
                    _answer = (Math.Max(a, b) - Math.Min(a, b)).ToString();
                    break;
                default:
                    a = a % 10 + 1;
                    b = b % 10 + 1;
                    _question = a + " x " + b;
                    _answer = (a * b).ToString();
                    break;
            }
        }

        protected override void Joined(User user, bool reconnect)
        {
            if (_question == null)
            {
                return;
            }
            var left = S.Seed.Match.AnswerMs - (int)(DateTime.UtcNow - _asked).TotalMilliseconds;
            Wire.Send(Conns[user], Frame(GameAction.CURRENT_STATE, new
            {
                TotalQuestion = _total,
                CurrentQuestion = _index,
                QuestionId = _questionId,
                ListPlayerAnswered = _answered.Select(u => u.DisplayName).ToList(),
                Question = _question,
                Time = Math.Max(left, 0),
                IsAnswered = _answered.Contains(user),
                ListPlayer = ScoreBoard(false)
            }));
        }

        protected override void Handle(User user, JToken action, JObject data)
        {
            if (Wire.Enum<GameAction>(action) != GameAction.ANSWER_QUESTION || Viewers[user] || _answered.Contains(user)
                || !Guid.TryParse(Wire.Str(data, "QuestionId"), out var id) || id != _questionId)
            {
                return;
            }
            _answered.Add(user);
            bool right = string.Equals((Wire.Str(data, "Answer") ?? "").Trim(), _answer, StringComparison.OrdinalIgnoreCase);
            if (right)
            {
                _score[user] = Get(_score, user) + 1;
                _time[user] = Get(_time, user) + (int)(DateTime.UtcNow - _asked).TotalMilliseconds;
                _chars[user] = Get(_chars, user) + _answer.Length;
                S.Quest(user, 4);
                user.Count("correctAnswers");
            }
            SendAll(Frame(GameAction.ANSWER_QUESTION, new { user.DisplayName, Score = right ? 1 : 0, TotalTime = Get(_time, user) }));
        }

        private static int Get(Dictionary<User, int> d, User u)
        {
            return d.TryGetValue(u, out var v) ? v : 0;
        }

        private List<JObject> ScoreBoard(bool final)
        {
            var ranked = Players.Where(p => !Viewers.GetValueOrDefault(p) && Room.Member(p) != null)
                .OrderByDescending(p => Get(_score, p)).ThenBy(p => Get(_time, p)).ThenBy(p => p.DisplayName).ToList();
            var rows = new List<JObject>();
            foreach (var p in Players.Where(p => Room.Member(p) != null))
            {
                int rank = ranked.IndexOf(p) + 1;
                long gold = 0, exp = 0;
                var items = new List<object>();
                int wpm = Get(_time, p) > 0 ? (int)(Get(_chars, p) / 5.0 / (Get(_time, p) / 60000.0)) : 0;
                if (final && rank > 0)
                {
                    var reward = Reward(rank);
                    gold = reward[0];
                    exp = reward[1];
                    S.AddGold(p, reward[0]);
                    S.AddExp(p, reward[1]);
                    p.Count("matches");
                    if (Room.Type == GameType.MathBattleGame)
                    {
                        S.Quest(p, 5);
                    }
                    else
                    {
                        S.SetWpm(p, wpm);
                    }
                    if (Room.RewardItems != null && rank <= Room.NumOfReward)
                    {
                        foreach (var r in Room.RewardItems)
                        {
                            S.AddItem(p, S.Item(Wire.Str(r, "Id")).ItemId, (int)Wire.Get(r, "Amount"));
                            items.Add(r);
                        }
                    }
                }
                var row = JObject.FromObject(new
                {
                    UserName = p.DisplayName,
                    p.DisplayName,
                    UserId = p.Id,
                    CharacterIndex = 0,
                    InvidualScore = Get(_score, p),
                    TeamScore = 0,
                    TemporarilyScore = 0,
                    IsCaptain = false,
                    IsRoomOwner = p == Room.Owner,
                    GoldReward = gold,
                    ExpReward = exp,
                    RewardItems = items,
                    IsViewer = rank == 0,
                    Time = Get(_time, p),
                    TotalCharacters = Get(_chars, p),
                    WPM = wpm,
                    Rank = rank,
                    PositionIndex = Room.Member(p).PositionIndex,
                    CharacterEquipments = p.Equipment
                });
                row.Merge(JObject.FromObject(Totals(p)));
                rows.Add(row);
            }
            return rows;
        }
    }
}
