// Stand-in for the game's REST API: daily quests, achievements with milestone gifts, and leaderboards.
using System;
using System.Collections.Generic;
using System.Linq;
using Brirovel.Common.Enum;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Rest
    {
        private static readonly int[] MilestoneLimits = { 10, 30, 50, 100 };

        private string Progress(string path)
        {
            var me = _me;
            if (path.StartsWith("/ranking_table/"))
            {
                return Json(Ranking(me, path.Substring("/ranking_table/".Length)));
            }
            switch (path)
            {
                case "/dailyquest/user-daily-quest":
                    S.ResetQuests(me);
                    var today = DateTime.UtcNow.Date;
                    return Ok(S.Seed.DailyQuests.Select(q =>
                    {
                        int done = me.QuestProgress.TryGetValue(q.Type, out var v) ? v : 0;
                        return new
                        {
                            id = q.Type,
                            name = q.Name,
                            description = q.Description,
                            value = q.Value,
                            actualValue = Math.Min(done, q.Value),
                            actualExp = q.Exp,
                            actualGold = q.Gold,
                            exp = q.Exp,
                            gold = q.Gold,
                            isCompleted = done >= q.Value,
                            isReceivedReward = me.QuestReceived.Contains(q.Type),
                            startDate = today.ToString("yyyy-MM-ddTHH:mm:ss"),
                            endDate = today.AddDays(1).ToString("yyyy-MM-ddTHH:mm:ss"),
                            type = q.Type,
                            dailyQuestSettingId = q.Type
                        };
                    }));
                case "/dailyquest/receive-reward":
                    S.ResetQuests(me);
                    var quest = S.Seed.DailyQuests.FirstOrDefault(q => q.Type.ToString() == Arg("type"));
                    if (quest == null || me.QuestReceived.Contains(quest.Type) || (me.QuestProgress.TryGetValue(quest.Type, out var p) ? p : 0) < quest.Value)
                    {
                        return Fail(400, "Nhiệm vụ chưa hoàn thành");
                    }
                    me.QuestReceived.Add(quest.Type);
                    S.AddGold(me, quest.Gold);
                    S.AddExp(me, quest.Exp);
                    return Ok(true);
                case "/dailyquest/trigger-npc":
                    S.ResetQuests(me);
                    var npcMap = S.Seed.Maps.FirstOrDefault(m => m.Id == Arg("MapId"));
                    if (npcMap == null || !Enumerable.Range(1, npcMap.Npcs.Count).Any(i => npcMap.Id + "-npc" + i == Arg("NPCId"))
                        || !int.TryParse(Arg("Value"), out var visits) || visits < 1)
                    {
                        return Fail(400, "NPC không tồn tại");
                    }
                    if (me.VisitedNpcs.Add(Arg("NPCId")))
                    {
                        S.Quest(me, 3, visits);
                    }
                    return Ok(true);
                case "/achievements":
                    var owner = string.IsNullOrEmpty(Arg("userId")) ? me : S.UserById(Arg("userId"));
                    return owner == null ? Fail(400, "Người chơi không tồn tại") : Ok(Achievements(owner));
                case "/achievement":
                    var id = Wire.Str(Body(), "achievementId");
                    var a = S.Seed.Achievements.FirstOrDefault(x => x.Id == id);
                    int level = a == null ? 0 : me.Claimed.GetValueOrDefault(a.Id);
                    if (a == null || level >= a.Limits.Count || Metric(me, a.Metric) < a.Limits[level])
                    {
                        return Fail(400, "Chưa đủ điều kiện nhận thưởng");
                    }
                    me.Claimed[a.Id] = level + 1;
                    S.AddGold(me, a.Gold * (level + 1));
                    S.AddExp(me, a.Exp * (level + 1));
                    return Ok(Achievement(me, a));
                case "/achievements/reward":
                    int total = TotalMilestones(me);
                    var claimed = new List<int>();
                    foreach (var index in Wire.Get(Body(), "ListReward")?.ToObject<List<int>>() ?? new List<int>())
                    {
                        if (index >= 0 && index < 4 && !me.MilestoneGifts[index] && total >= MilestoneLimits[index])
                        {
                            me.MilestoneGifts[index] = true;
                            S.AddGold(me, S.Seed.MilestoneGiftGold.ElementAtOrDefault(index));
                            claimed.Add(index);
                        }
                    }
                    return claimed.Count > 0 ? Ok(claimed) : Fail(400, "Không có quà để nhận");
            }
            return null;
        }

        private int Metric(User u, string metric)
        {
            switch (metric)
            {
                case "friends":
                    return S.FriendsOf(u).Count();
                case "books":
                    return u.Books.Count;
                case "level":
                    return u.Level;
                default:
                    return u.Stat(metric);
            }
        }

        private int TotalMilestones(User u)
        {
            return S.Seed.Achievements.Sum(a => u.Claimed.GetValueOrDefault(a.Id));
        }

        private object Achievement(User u, Seed.AchievementSeed a)
        {
            int level = u.Claimed.GetValueOrDefault(a.Id);
            var configs = a.Limits.Select((limit, i) => new
            {
                GoldReward = a.Gold * (i + 1),
                ExpReward = a.Exp * (i + 1),
                LimitPoint = limit,
                Description = a.Description + " " + limit,
                IsReceive = i < level
            }).ToList();
            return new
            {
                AchievementId = a.Id,
                AchievementName = a.Name,
                Milestone = level,
                ProcessingPoint = (long)Metric(u, a.Metric),
                a.Description,
                DescriptionProfile = a.Description,
                ImageIndex = "img" + a.Image,
                BgImageIndex = "bgImg" + a.Bg,
                IsFinish = level >= a.Limits.Count,
                ListReceived = configs.Select(c => c.IsReceive).ToList(),
                AchievementConfig = configs[Math.Min(level, configs.Count - 1)],
                AllLevelConfig = configs
            };
        }

        private object Achievements(User u)
        {
            var list = S.Seed.Achievements.Select(a => Achievement(u, a)).ToList();
            list.Add(new
            {
                AchievementId = "milestone-gifts",
                AchievementName = "",
                Milestone = 0,
                ProcessingPoint = (long)TotalMilestones(u),
                Description = "",
                DescriptionProfile = "",
                ImageIndex = "",
                BgImageIndex = "",
                IsFinish = u.MilestoneGifts.All(g => g),
                ListReceived = u.MilestoneGifts.ToList(),
                AchievementConfig = new { GoldReward = 0, ExpReward = 0, LimitPoint = 0, Description = "", IsReceive = false },
                AllLevelConfig = new object[0]
            });
            return new { ListAchievement = list, TotalMilestones = TotalMilestones(u) };
        }

        private List<object> Categories()
        {
            return S.Seed.RankingPeriods.Select(p => (object)new
            {
                Name = p.Id,
                Text = p.Name,
                Icon = "",
                Method = "GET",
                EndPoint = "",
                Childrens = S.Seed.RankingCategories.Select(c => new
                {
                    c.Name,
                    c.Text,
                    Icon = "",
                    Method = "GET",
                    EndPoint = "",
                    Childrens = new[] { "all", "friends" }.Take(c.Quick ? 2 : 1).Select(scope => new
                    {
                        Name = scope == "all" ? "All" : "Quick",
                        Text = scope == "all" ? "Tất cả" : "Bạn bè",
                        Icon = "",
                        Method = "GET",
                        EndPoint = "/ranking_table/" + c.Name + "?period=" + p.Id + "&scope=" + scope + "&Skip={0}&Limit={1}",
                        Childrens = new object[0]
                    }).ToList()
                }).ToList()
            }).ToList();
        }

        private int Total(User u, string metric)
        {
            switch (metric)
            {
                case "gold":
                    return u.Gold;
                case "level":
                    return u.Level;
                case "wpm":
                    return u.Wpm;
                default:
                    return Enumerable.Range(1, u.Level - 1).Sum(S.ExpNeed) + u.Exp;
            }
        }

        private object Ranking(User me, string name)
        {
            var category = S.Seed.RankingCategories.FirstOrDefault(c => c.Name == name);
            var period = S.Seed.RankingPeriods.FirstOrDefault(p => p.Id == Arg("period")) ?? S.Seed.RankingPeriods.FirstOrDefault();
            if (category == null || period == null)
            {
                return null;
            }
            var since = period.Days > 0 ? DateTime.UtcNow.AddDays(-period.Days) : DateTime.MinValue;
            var users = Arg("scope") == "friends" ? S.FriendsOf(me).Append(me) : S.Users.Where(u => u.HasCharacter);
            var rows = users.Select(u =>
            {
                int growth = u.Events.Where(e => e.Kind == category.Metric && e.Time >= since).Sum(e => e.Delta);
                return new { User = u, Point = category.Growth ? growth : Total(u, category.Metric), Growth = growth };
            }).Where(r => r.Point > 0).OrderByDescending(r => r.Point).ThenByDescending(r => r.Growth).ThenBy(r => r.User.DisplayName).ToList();
            int skip = int.TryParse(Arg("Skip"), out var s) ? s : 0;
            int limit = int.TryParse(Arg("Limit"), out var l) ? l : 10;
            var page = rows.Skip(skip).Take(limit).ToList();
            var mine = rows.FirstOrDefault(r => r.User == me);
            return new
            {
                rankingCommons = page.Select(r => new { index = rows.IndexOf(r) + 1, userId = r.User.Id, point = r.Point, growthPoint = r.Growth, differentIndexType = r.Growth >= 0 ? 0 : 1 }),
                userInfos = page.Select(r => new
                {
                    userId = r.User.Id,
                    userName = r.User.DisplayName,
                    displayName = r.User.DisplayName,
                    level = r.User.Level,
                    lastSelectedCharacter = "0",
                    Fittings = new
                    {
                        HEAD = r.User.Equipment.GetValueOrDefault(BodyPositionEnum.HEAD),
                        UPPER_BODY = r.User.Equipment.GetValueOrDefault(BodyPositionEnum.UPPER_BODY),
                        LOWER_BODY = r.User.Equipment.GetValueOrDefault(BodyPositionEnum.LOWER_BODY),
                        FOOT = r.User.Equipment.GetValueOrDefault(BodyPositionEnum.FOOT)
                    }
                }),
                currentUserInFo = new
                {
                    userId = me.Id,
                    userName = me.DisplayName,
                    index = mine == null ? -1 : rows.IndexOf(mine) + 1,
                    point = mine?.Point ?? Total(me, category.Metric),
                    growthPoint = mine?.Growth ?? 0,
                    differentIndexType = (mine?.Growth ?? 0) >= 0 ? 0 : 1,
                    level = me.Level
                }
            };
        }
    }
}
