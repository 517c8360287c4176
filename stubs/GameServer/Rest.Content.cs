// Stand-in for the game's REST API: library books, typing practice and exams, rooms per region, lands.
using System;
using System.Linq;
using Brirovel.Room;
using DraneTia;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Rest
    {
        private string Content(string path)
        {
            var me = _me;
            if (path.StartsWith("/regions/") && path.EndsWith("/rooms"))
            {
                var region = path.Split('/')[2];
                return Ok(new { results = S.Rooms.Where(r => r.Type.ToString() == region).Select(_server.Lobby.ListItem).ToList() });
            }
            switch (path)
            {
                case "/rooms":
                    var room = _server.Lobby.Create(me, Body());
                    return room == null ? Fail(400, "Không tạo được phòng") : Ok(room);
                case "/book/list-books":
                    var type = Arg("type") ?? "";
                    var title = Arg("title") ?? "";
                    var books = S.Seed.Books.Where(b => (type == "" || (type == "my_book" ? me.Books.ContainsKey(b.Id) : b.Category == type))
                        && b.Title.Contains(title, StringComparison.OrdinalIgnoreCase)).ToList();
                    int page = Math.Max(1, int.TryParse(Arg("page"), out var p) ? p : 1);
                    int size = Math.Max(1, int.TryParse(Arg("pageSize"), out var n) ? n : 8);
                    return Ok(new
                    {
                        results = books.Skip((page - 1) * size).Take(size).Select(b => new
                        {
                            id = b.Id,
                            title = b.Title,
                            author = b.Author,
                            totalPage = b.Pages,
                            coverUrl = _server.RestBase + "/books/" + b.Id + "/cover.jpg",
                            url = _server.RestBase + "/books/" + b.Id,
                            lastReadingPage = me.Books.TryGetValue(b.Id, out var last) ? last : 1,
                            gold = b.Gold,
                            received = me.Books.ContainsKey(b.Id)
                        }).ToList(),
                        pageCount = (books.Count + size - 1) / size
                    });
                case "/book/buy":
                    var book = S.Seed.Books.FirstOrDefault(b => b.Id == Arg("bookId"));
                    if (book == null || me.Gold < book.Gold && !me.Books.ContainsKey(book.Id))
                    {
                        return Fail(400, book == null ? "Sách không tồn tại" : "Cháu không đủ vàng để mượn sách!", me.Gold);
                    }
                    if (!me.Books.ContainsKey(book.Id))
                    {
                        S.AddGold(me, -book.Gold);
                        me.Books[book.Id] = 1;
                    }
                    return Ok(me.Gold);
                case "/book/update-read-book":
                    var body = Body();
                    var id = Wire.Str(body, "bookId") ?? "";
                    if (!me.Books.ContainsKey(id))
                    {
                        return Fail(400, "Sách không tồn tại");
                    }
                    me.Books[id] = (int?)Wire.Get(body, "lastPage") ?? 1;
                    return Ok(true);
                case "/typing/get-latest-level":
                    return Json(new { success = "true", message = "", code = 200, data = new { userId = me.Id, highestLevel = me.TypingLevel } });
                case "/typing/create-user-typing-speed":
                    return TypingResult(me, Body());
                case "/typing/save-competition-results":
                    var token = string.IsNullOrWhiteSpace(_body) ? null : JToken.Parse(_body);
                    var result = Wire.Obj(token?.Type == JTokenType.String ? JToken.Parse((string)token) : token);
                    S.SetWpm(me, (int?)Wire.Get(result, "wpm") ?? 0);
                    return Ok(true);
                case "/typing/get-typing-area-exam":
                    var t = S.Seed.Typing;
                    var words = t.Words.Values.First();
                    return Ok(new
                    {
                        numberOfCorrectWordsToPass = t.ExamPass,
                        numberOfQuestion = t.ExamWords,
                        ballons = Enumerable.Range(0, t.ExamWords).Select(_ => new { time = t.ExamWordTime, content = AesCrypto.EncryptString(words[S.Random(words.Count)]), type = 0 }).ToList()
                    });
                case "/typing/get-question-certificate":
                    var stamp = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
                    var list = S.Seed.Typing.Certificate;
                    return Ok(new
                    {
                        timeSetting = S.Seed.Typing.CertificateTime,
                        questions = list.Select((q, i) => new
                        {
                            id = "cert-" + i,
                            gameType = (int)GameType.TypingGame,
                            question = AesCrypto.EncryptString(q),
                            answer = "",
                            language = LanguageType.VN,
                            level = 1,
                            timeToAnswer = S.Seed.Typing.CertificateTime * 1000 / Math.Max(1, list.Count),
                            externalId = "",
                            createdAt = stamp,
                            updatedAt = stamp,
                            deletedAt = (string)null
                        }).ToList()
                    });
                case "/land/list-lands":
                    return Ok(S.Seed.Lands.Select(l => new
                    {
                        id = l.Id,
                        landIndex = l.Index,
                        name = l.Name,
                        description = (object)l.Name,
                        levelToUnlock = l.Level,
                        goldToUnlock = l.Gold,
                        expReward = l.Exp,
                        canAccess = me.Lands.Contains(l.Id)
                    }));
                case "/land/unlock-land":
                    var land = S.Seed.Lands.FirstOrDefault(l => l.Id == Arg("landId"));
                    if (land == null)
                    {
                        return Fail(400, "Vùng đất không tồn tại");
                    }
                    if (!me.Lands.Contains(land.Id))
                    {
                        if (me.Level < land.Level)
                        {
                            return Fail(400, "VÙNG ĐẤT BỊ KHÓA, BẠN CẦN ĐẠT CẤP " + land.Level);
                        }
                        if (me.Gold < land.Gold)
                        {
                            return Fail(400, "VÙNG ĐẤT BỊ KHÓA, CẦN " + land.Gold + " VÀNG");
                        }
                        S.AddGold(me, -land.Gold);
                        S.AddExp(me, land.Exp);
                        me.Lands.Add(land.Id);
                    }
                    return Ok(new { remainingGold = me.Gold });
            }
            return null;
        }

        private string TypingResult(User me, JObject body)
        {
            var t = S.Seed.Typing;
            var context = Wire.Enum<TypingContext>(Wire.Get(body, "typingContext"));
            if (context == TypingContext.Training)
            {
                int level = (int?)Wire.Get(body, "level") ?? me.TypingLevel;
                bool pass = (bool?)Wire.Get(body, "pass") == true;
                int gold = pass ? t.PracticeGold : 0;
                int exp = pass ? t.PracticeExp : t.PracticeExp / 4;
                if (pass)
                {
                    me.TypingLevel = Math.Max(me.TypingLevel, level + 1);
                }
                S.SetWpm(me, (int?)Wire.Get(body, "wpm") ?? 0);
                S.AddGold(me, gold);
                S.AddExp(me, exp);
                return Ok(new { goldReward = gold, expReward = exp, totalGold = me.Gold, totalExp = me.Exp, level = me.Level, expToNextLevel = S.ExpNeed(me.Level) });
            }
            var now = DateTime.UtcNow;
            if (context == TypingContext.Contest && (now < S.ExamStart || now > S.ExamEnd))
            {
                return Fail(400, "Ngoài thời gian cho phép thi chứng chỉ");
            }
            // A question answered again (the exam starts over once all are answered) counts once, at its best.
            var best = new System.Collections.Generic.Dictionary<int, int>();
            int total = t.Certificate.Sum(q => q.Length);
            try
            {
                foreach (var answer in (Wire.Get(body, "answerQuestions") as JArray ?? new JArray()).OfType<JObject>())
                {
                    var id = Wire.Str(answer, "id") ?? "";
                    int index = id.StartsWith("cert-") && int.TryParse(id.Substring(5), out var i) ? i : -1;
                    var question = AesCrypto.DecryptString(Wire.Str(answer, "question") ?? "");
                    var typed = AesCrypto.DecryptString(Wire.Str(answer, "answer") ?? "") ?? "";
                    if (index < 0 || index >= t.Certificate.Count || question != t.Certificate[index])
                    {
                        return Fail(400, "Dữ liệu bài thi không hợp lệ");
                    }
                    best.TryGetValue(index, out int before);
                    best[index] = Math.Max(before, question.Zip(typed, (a, b) => a == b ? 1 : 0).Sum());
                }
            }
            catch (FormatException)
            {
                return Fail(400, "Dữ liệu bài thi không hợp lệ");
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                return Fail(400, "Dữ liệu bài thi không hợp lệ");
            }
            int right = best.Values.Sum();
            int accuracy = total == 0 ? 0 : right * 100 / total;
            int wpm = right * 60 / (5 * Math.Max(1, t.CertificateTime));
            int goldReward = context == TypingContext.Contest ? t.CertificateGold * accuracy / 100 : 0;
            int expReward = t.CertificateExp * accuracy / 100 / (context == TypingContext.Contest ? 1 : 2);
            S.SetWpm(me, wpm);
            S.AddGold(me, goldReward);
            S.AddExp(me, expReward);
            return Ok(new
            {
                goldReward,
                expReward,
                totalGold = me.Gold,
                totalExp = me.Exp,
                level = me.Level,
                expToNextLevel = S.ExpNeed(me.Level),
                wpm,
                accuracy
            });
        }
    }
}
