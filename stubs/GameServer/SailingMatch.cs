// Stand-in for the sailing game server: typed frames 16/21/28/39/40, boats moved by their answers.
using System;
using System.Collections.Generic;
using System.Linq;
using Brirovel.Room;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class SailingMatch : Match
    {
        private const byte SendQuestion = 16;
        private const byte AnswerQuestion = 21;
        private const byte EndGame = 28;
        private const byte ScoreBoardFrame = 39;
        private const byte GameStartable = 40;
        private const int PersonalQuestion = 6;
        private const int TeamQuestion = 7;
        private readonly int[] _score;
        private readonly int[] _round;
        private readonly Dictionary<User, int> _personal = new Dictionary<User, int>();
        private readonly Dictionary<int, bool> _answered = new Dictionary<int, bool>();
        private Seed.SailingQuestionSeed _question;
        private Guid _questionId;
        private DateTime _asked;
        private int _index;
        private int _total;
        private int _showDelay;

        public SailingMatch(Server server, Room room, List<User> players) : base(server, room, players)
        {
            _score = new int[room.Teams];
            _round = new int[room.Teams];
        }

        private static byte[] Frame(byte type, object data)
        {
            return Wire.Frame(type, new { MessageGroup = MessageGroup.GAME, Data = data });
        }

        private List<int> ActiveBoats => Enumerable.Range(0, Room.Teams).Where(t => Room.Boat(t).Any(m => Conns.ContainsKey(m.User))).ToList();

        protected override void Run()
        {
            var m = S.Seed.Match;
            var questions = S.Seed.SailingQuestions;
            _total = Math.Min(m.SailingQuestions, questions.Count);
            WaitUntil(() => Players.All(Conns.ContainsKey), m.ConnectSeconds * 1000);
            var order = questions.OrderBy(_ => S.Random(1000)).Take(_total).ToList();
            for (_index = 0; _index < _total && ActiveBoats.Count > 0; _index++)
            {
                _question = order[_index];
                _questionId = Guid.NewGuid();
                _answered.Clear();
                Array.Clear(_round);
                SendAll(Frame(SendQuestion, QuestionDto()));
                if (_index == 0)
                {
                    SendAll(Frame(GameStartable, new
                    {
                        UsersConnected = Players.Where(Conns.ContainsKey).Select(u => u.DisplayName).ToList(),
                        UsersNotConnected = Players.Where(p => !Conns.ContainsKey(p)).Select(u => u.DisplayName).ToList()
                    }));
                }
                _showDelay = _index == 0 ? 5000 : 2000;
                _asked = DateTime.UtcNow.AddMilliseconds(_showDelay);
                WaitUntil(() => ActiveBoats.All(_answered.ContainsKey), _showDelay + m.SailingTime * 1000 + 2000);
                int best = -1;
                for (int t = 0; t < Room.Teams; t++)
                {
                    _score[t] += _round[t];
                    if (_round[t] > 0 && (best < 0 || _round[t] > _round[best]))
                    {
                        best = t;
                    }
                }
                SendAll(Frame(AnswerQuestion, new { listBoats = Boats(false), TeamIndex = best, IsCorrect = best >= 0, RewardScore = best >= 0 ? _round[best] : 0 }));
                Pause(3000);
            }
            SendAll(Frame(EndGame, new { listBoats = Boats(true) }));
        }

        private object QuestionDto()
        {
            return new
            {
                QuestionId = _questionId,
                Index = _index,
                TotalQuestionCount = _total,
                _question.Title,
                _question.Description,
                Time = S.Seed.Match.SailingTime,
                QuestionType = _question.Type
            };
        }

        protected override void Joined(User user, bool reconnect)
        {
            if (_question != null && _index > 0)
            {
                Wire.Send(Conns[user], Frame(SendQuestion, QuestionDto()));
            }
        }

        protected override void Handle(User user, JToken action, JObject data)
        {
            switch (Wire.Enum<BoatingGameAction>(action))
            {
                case BoatingGameAction.REQUEST_QUESTION:
                    if (_question != null)
                    {
                        Wire.Send(Conns[user], Frame(SendQuestion, QuestionDto()));
                    }
                    break;
                case BoatingGameAction.SCORE_BOARD:
                    Wire.Send(Conns[user], Frame(ScoreBoardFrame, new { listBoats = Boats(false) }));
                    break;
                case BoatingGameAction.ANSWER_QUESTION:
                    var member = Room.Member(user);
                    if (_question == null || member == null || !int.TryParse(member.TeamId, out var team) || _answered.ContainsKey(team)
                        || !Guid.TryParse(Wire.Str(data, "QuestionId"), out var id) || id != _questionId
                        || (_question.Type == TeamQuestion ? !member.IsCaptain : _question.Type != PersonalQuestion))
                    {
                        return;
                    }
                    bool right = string.Equals((Wire.Str(data, "Answer") ?? "").Trim(), _question.Answer, StringComparison.OrdinalIgnoreCase);
                    _answered[team] = right;
                    if (right)
                    {
                        int left = S.Seed.Match.SailingTime - (int)Math.Max(0, (DateTime.UtcNow - _asked).TotalSeconds);
                        _round[team] = S.Seed.Match.SailingScore + Math.Max(left, 0) / 2;
                        _personal[user] = (_personal.TryGetValue(user, out var p) ? p : 0) + _round[team];
                        user.Count("correctAnswers");
                    }
                    break;
            }
        }

        private List<object> Boats(bool final)
        {
            var ranking = Enumerable.Range(0, Room.Teams).OrderByDescending(t => _score[t]).ToList();
            return Enumerable.Range(0, Room.Teams).Select(t =>
            {
                int rank = ranking.IndexOf(t) + 1;
                var crew = Room.Boat(t).Select(m =>
                {
                    // The result's exp bar runs from the totals before this race's reward.
                    var totals = JObject.FromObject(Totals(m.User));
                    long gold = 0, exp = 0;
                    if (final)
                    {
                        var reward = Reward(rank);
                        gold = reward[0];
                        exp = reward[1];
                        S.AddGold(m.User, reward[0]);
                        S.AddExp(m.User, reward[1]);
                        m.User.Count("matches");
                    }
                    var row = JObject.FromObject(new
                    {
                        m.User.DisplayName,
                        UserId = m.User.Id,
                        CharacterIndex = 0,
                        InvidualScore = _personal.TryGetValue(m.User, out var s) ? s : 0,
                        TeamScore = _score[t],
                        TemporarilyScore = 0,
                        m.IsCaptain,
                        IsRoomOwner = m.User == Room.Owner,
                        GoldReward = gold,
                        ExpReward = exp,
                        ReceivedItems = new List<object>(),
                        m.PositionIndex,
                        m.IsViewer,
                        CharacterEquipments = m.User.Equipment
                    });
                    row.Merge(totals);
                    return row;
                }).ToList();
                return (object)new { ListPlayerSocket = crew, Score = _score[t], Index = t, Rank = rank, ScoreForThisQuestion = _round[t] };
            }).ToList();
        }
    }
}
