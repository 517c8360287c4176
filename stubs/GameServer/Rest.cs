// Stand-in for the game's REST API: HTTP on one port, every answer HTTP 200 with the {success, code, message, data} envelope.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Brirovel.Common.Enum;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Rest
    {
        private readonly Server _server;
        private readonly HttpListener _http = new HttpListener();
        private Dictionary<string, string> _query;
        private string _body;
        private User _me;

        public Rest(Server server, int port)
        {
            _server = server;
            _http.Prefixes.Add("http://" + server.Host + ":" + port + "/");
            _http.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        private State S => _server.State;

        public void Stop()
        {
            _http.Close();
        }

        private void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = _http.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            try
            {
                var raw = ctx.Request.RawUrl ?? "/";
                int q = raw.IndexOf('?');
                var path = WebUtility.UrlDecode(q < 0 ? raw : raw.Substring(0, q));
                if (path.Length > 1)
                {
                    path = path.TrimEnd('/');
                }
                var query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var pair in (q < 0 ? "" : raw.Substring(q + 1)).Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    query[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
                }
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                byte[] bytes;
                string type = "application/json";
                if (path.StartsWith("/books/"))
                {
                    bytes = new byte[16];
                    type = "image/jpeg";
                }
                else
                {
                    string answer;
                    lock (S.Sync)
                    {
                        _query = query;
                        _body = body;
                        _me = Caller(ctx.Request);
                        answer = Route(path);
                        Monitor.PulseAll(S.Sync);
                    }
                    bytes = Encoding.UTF8.GetBytes(answer);
                }
                ctx.Response.StatusCode = 200;
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("rest: " + e);
                try
                {
                    ctx.Response.StatusCode = 200;
                    var bytes = Encoding.UTF8.GetBytes(Fail(500, e.Message));
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                ctx.Response.Close();
            }
        }

        private User Caller(HttpListenerRequest request)
        {
            var token = request.Headers["Authorization"] ?? request.Headers["access_token"] ?? Arg("access_token");
            if (token != null)
            {
                token = token.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? token.Substring(7).Trim() : token.Trim();
                if (S.Tokens.TryGetValue(token, out var user))
                {
                    return user;
                }
            }
            var users = S.Tokens.Values.Distinct().ToList();
            return users.Count == 1 ? users[0] : null;
        }

        private string Arg(string name)
        {
            return _query.TryGetValue(name, out var v) ? v : null;
        }

        private JObject Body()
        {
            try
            {
                return Wire.Obj(string.IsNullOrWhiteSpace(_body) ? null : JToken.Parse(_body));
            }
            catch (JsonException)
            {
                return new JObject();
            }
        }

        private static string Json(object o)
        {
            return JsonConvert.SerializeObject(o);
        }

        private static string Ok(object data)
        {
            return Json(new { success = true, code = 200, message = "", data });
        }

        private static string Fail(int code, string message, object data = null)
        {
            return Json(new { success = false, code, message, data });
        }

        // The test call's GET "?name=...": the person it names, bare (not in the envelope), counted.
        private string Person(string name)
        {
            var person = S.Seed.People.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (person == null)
            {
                return Fail(404, "Không tìm thấy " + name);
            }
            person.Count++;
            return Json(new { name = person.Name, age = person.Age, count = person.Count });
        }

        private string Route(string path)
        {
            switch (path)
            {
                case "/" when Arg("name") != null:
                    return Person(Arg("name"));
                case "/":
                case "/ping":
                    return "ok";
                case "/log":
                    return Ok(true);
                case "/game-version/get-latest-version":
                    return Ok(S.Version);
                case "/account/get-access-token":
                    return Login();
                case "/account/quick-login":
                    return QuickLogin();
                case "/map":
                    return Ok(S.Seed.Maps.Select(m => new
                    {
                        id = m.Id,
                        name = m.Name,
                        description = m.Description,
                        defaultPositionX = m.Spawn[0],
                        defaultPositionY = m.Spawn[1],
                        defaultPositionZ = m.Spawn[2],
                        amountOfPlayer = S.Sessions.Count(s => s.User != null && !s.Closed && s.MapId == m.Id)
                    }));
                case "/notification/get-notifications":
                    return Ok(S.Seed.Notifications.Select(n => new { id = n.Id, title = n.Title, description = n.Description }));
                case "/typing/get-setting-play-contest":
                    return Ok(new { startTime = S.ExamStart.ToString("yyyy-MM-ddTHH:mm:ss"), endTime = S.ExamEnd.ToString("yyyy-MM-ddTHH:mm:ss") });
                case "/relationship/gift":
                    return Ok(S.Seed.Gifts.Select(g => new { id = g.Id, giftType = g.Type, amount = g.Amount, index = g.Index, requireLevel = g.RequireLevel, closeness = g.Closeness }));
                case "/book/list-categories":
                    return Ok(S.Seed.BookCategories.Select(c => new { id = c.Id, name = c.Name }));
                case "/system/get-leader-board-category":
                    return Json(Categories());
            }
            if (_me == null)
            {
                return Fail(401, "Phiên đăng nhập đã hết hạn");
            }
            var answer = Account(path) ?? Social(path) ?? Progress(path) ?? Content(path);
            return answer ?? Fail(400, "Không tìm thấy " + path);
        }

        private string Login()
        {
            var body = Body();
            var name = Wire.Str(body, "userName") ?? "";
            var user = S.Users.FirstOrDefault(u => u.UserName.Equals(name.Trim(), StringComparison.OrdinalIgnoreCase));
            if (user == null || user.Password != Wire.Str(body, "password"))
            {
                return Fail(401, "Tên đăng nhập hoặc mật khẩu không đúng");
            }
            return LoggedIn(user);
        }

        private string QuickLogin()
        {
            var device = Wire.Str(Body(), "imeiId");
            if (string.IsNullOrEmpty(device))
            {
                return Fail(400, "Thiếu mã thiết bị");
            }
            var user = S.Users.FirstOrDefault(u => u.DeviceId == device);
            if (user == null)
            {
                user = S.NewUser("khach" + (S.Users.Count + 1000), null);
                user.DeviceId = device;
                user.Gold = S.Seed.StartGold;
            }
            return LoggedIn(user);
        }

        private string LoggedIn(User user)
        {
            var token = S.NewToken(user);
            user.Count("logins");
            S.Quest(user, 1);
            return Ok(new
            {
                id = user.Id,
                refresh_token = token,
                access_token = token,
                email = "",
                address = "",
                userName = user.UserName,
                firstname = "",
                lastname = "",
                school_name = "",
                displayName = user.DisplayName
            });
        }

        private string Account(string path)
        {
            var me = _me;
            var body = Body();
            switch (path)
            {
                case "/account/user-info":
                    var other = Arg("userId");
                    var user = string.IsNullOrEmpty(other) ? me : S.UserById(other);
                    return user == null ? Fail(400, "Người chơi không tồn tại") : Ok(UserInfo(user, me, bool.TryParse(Arg("isGetEquipment"), out var eq) && eq));
                case "/configuration/get-competitive":
                    return Ok(me.Level >= S.Seed.CreateRoomMinLevel);
                case "/configuration/is-account-create-lobby":
                    return Ok(me.LobbyCreator);
                case "/shopping/get-shopping-items":
                    return Ok(S.Seed.Items.Where(i => i.Shop).Select(i => ItemInfo(i, me)));
                case "/inventory/my-inventory":
                    return Ok(me.Items.Keys.Where(S.Items.ContainsKey).Select(id => ItemInfo(S.Items[id], me)));
                case "/equipment":
                    return Ok(CreateCharacter(me, body));
                case "/shopping/buy-item":
                    var item = S.Seed.Items.FirstOrDefault(i => "m-" + i.ItemId == Wire.Str(body, "marketPlaceItemId") || i.ItemId == Wire.Str(body, "marketPlaceItemId"));
                    if (item == null || !item.Shop)
                    {
                        return Fail(400, "Vật phẩm không tồn tại", me.Gold);
                    }
                    bool stacks = item.Category == "Other";
                    if (!stacks && me.Items.ContainsKey(item.ItemId))
                    {
                        return Fail(400, "Bạn đã có vật phẩm này", me.Gold);
                    }
                    int amount = Math.Max(1, (int?)Wire.Get(body, "amount") ?? 1);
                    if (me.Gold < item.Gold * amount)
                    {
                        return Fail(400, "Bạn không đủ vàng để mua", me.Gold);
                    }
                    S.AddGold(me, (int)-item.Gold * amount);
                    S.AddItem(me, item.ItemId, stacks ? amount : 1);
                    return Ok(me.Gold);
                case "/account/update-user-statistic":
                    me.Description = Wire.Str(body, "description") ?? me.Description;
                    me.AvatarFrame = (int?)Wire.Get(body, "indexAvatarFrame") ?? me.AvatarFrame;
                    return Ok(true);
                case "/reaction/like":
                    var target = S.UserById(Wire.Str(body, "userIdReaction"));
                    if (target == null || target == me)
                    {
                        return Ok(false);
                    }
                    return Ok((int?)Wire.Get(body, "value") == 1 ? target.LikedBy.Add(me.Id) : target.LikedBy.Remove(me.Id));
                case "/account/set-user-position":
                    var last = _server.LastMap(me);
                    if (last != null)
                    {
                        me.Positions[last] = new[] { (float?)Wire.Get(body, "x") ?? 0, (float?)Wire.Get(body, "y") ?? 0, (float?)Wire.Get(body, "z") ?? 0 };
                    }
                    return Ok(true);
                case "/npc":
                    var map = S.Seed.Maps.FirstOrDefault(m => m.Id == Arg("mapid"));
                    if (map == null)
                    {
                        return Fail(400, "Bản đồ không tồn tại");
                    }
                    return Ok(new
                    {
                        listNPCs = map.Npcs.Select((n, i) => new
                        {
                            id = map.Id + "-npc" + (i + 1),
                            name = n.Name,
                            mapId = map.Id,
                            positionX = n.Pos[0],
                            positionY = n.Pos[1],
                            positionZ = n.Pos[2],
                            rotateR = n.Pos[3]
                        })
                    });
                case "/account/domain-udp":
                    var relay = _server.Relay(Arg("mapId"));
                    if (relay == null)
                    {
                        return Fail(400, "Bản đồ không tồn tại");
                    }
                    var spawn = me.Positions.GetValueOrDefault(Arg("mapId")) ?? S.Seed.Maps.First(m => m.Id == Arg("mapId")).Spawn;
                    return Ok(new { domain = _server.Host, port = relay.Port.ToString(), playerPositionX = spawn[0], playerPositionY = spawn[1], playerPositionZ = spawn[2] });
            }
            return null;
        }

        private bool CreateCharacter(User me, JObject body)
        {
            var name = (Wire.Str(body, "displayName") ?? "").Trim();
            var parts = Wire.Obj(Wire.Get(body, "equimentItems")).ToObject<Dictionary<BodyPositionEnum, string>>();
            var taken = S.Users.Any(u => u != me && string.Equals(u.DisplayName, name, StringComparison.OrdinalIgnoreCase));
            var valid = parts.Count >= 4 && parts.All(p => S.Items.TryGetValue(p.Value ?? "", out var it) && it.Type == p.Key.ToString());
            if (name.Length < 3 || taken || !valid)
            {
                return false;
            }
            me.DisplayName = name;
            foreach (var p in parts)
            {
                me.Equipment[p.Key] = p.Value;
                if (!me.Items.ContainsKey(p.Value))
                {
                    me.Items[p.Value] = 1;
                }
            }
            return true;
        }

        private object ItemInfo(Seed.ItemSeed i, User owner)
        {
            bool owned = owner.Items.TryGetValue(i.ItemId, out var amount);
            return new
            {
                id = "m-" + i.ItemId,
                itemId = i.ItemId,
                name = i.Name,
                description = i.Description,
                functionDescription = i.Description,
                gold = (long?)i.Gold,
                index = i.Index,
                categoryType = Enum.Parse<CategoryType>(i.Category),
                itemType = Enum.Parse<ItemType>(i.Type),
                itemTier = (ItemTier)i.Tier,
                received = owned,
                isHot = i.Hot,
                isNew = i.New,
                receivedDate = owned ? owner.ItemsReceived.GetValueOrDefault(i.ItemId, owner.Created).ToString("o") : null,
                clothesSetName = i.Set,
                level = i.Level,
                amount = owned ? amount : (int?)null,
                customAttribute = new Dictionary<string, object>
                {
                    ["ItemLuckyPoint"] = i.Stats[0],
                    ["ItemIntelligencePoint"] = i.Stats[1],
                    ["ItemStrengthPoint"] = i.Stats[2],
                    ["ItemReliabilityPoint"] = i.Stats[3]
                },
                itemSources = new[] { ItemSourceEnum.SHOP }
            };
        }

        private object UserInfo(User u, User viewer, bool equipment)
        {
            var map = _server.LastMap(u) ?? S.Seed.Maps[0].Id;
            var pos = u.Positions.GetValueOrDefault(map) ?? S.Seed.Maps.First(m => m.Id == map).Spawn;
            return new
            {
                id = u.Id,
                userName = u.UserName,
                email = "",
                totalStar = u.Gold,
                totalExp = u.Exp,
                level = u.Level,
                firstName = "",
                lastName = "",
                displayName = u.DisplayName,
                address = "",
                phoneNumber = "",
                schoolName = "",
                description = u.Description,
                dateOfBirth = (object)null,
                expToNextLevel = S.ExpNeed(u.Level),
                playerPositionX = pos[0],
                playerPositionY = pos[1],
                playerPositionZ = pos[2],
                characters = new[] { new { id = "0", characterIndex = 0, name = "" } },
                lastSelectedCharacterId = "0",
                lastSelectedCharacterIndex = 0,
                expLevel = Enumerable.Range(1, S.Seed.MaxLevel).Select(l => new { level = l, exp = S.ExpNeed(l) }),
                equipment = equipment
                    ? u.Equipment.Where(e => S.Items.ContainsKey(e.Value)).Select(e => new { itemId = e.Value, item = ItemInfo(S.Items[e.Value], u), position = e.Key }).ToList<object>()
                    : null,
                isLiked = viewer != null && u.LikedBy.Contains(viewer.Id),
                totalLike = u.LikedBy.Count,
                indexAvatarFrame = u.AvatarFrame
            };
        }

        private void Push(User to, Brirovel.Room.MessageGroup group, object action, object data)
        {
            S.Online(to)?.Send(group, action, data);
        }
    }
}
