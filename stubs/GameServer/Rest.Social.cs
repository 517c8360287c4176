// Stand-in for the game's REST API: friends, gifts between friends and private chat history.
using System;
using System.Collections.Generic;
using System.Linq;
using Brirovel.Common.DTO;
using Brirovel.Room;

namespace GameServer
{
    public partial class Rest
    {
        private const int MaxFriends = 50;

        private string Social(string path)
        {
            var me = _me;
            if (path.StartsWith("/relationship/received-gift/"))
            {
                var friend = S.UserById(path.Substring("/relationship/received-gift/".Length));
                if (friend == null)
                {
                    return Fail(400, "Người chơi không tồn tại");
                }
                return Ok(Receive(me, friend).Select(g => new { userName = friend.DisplayName, displayName = friend.DisplayName, giftType = g.Gift.Type, amount = g.Gift.Amount }));
            }
            var other = S.UserById(Arg("userId"));
            switch (path)
            {
                case "/relationship/get-friends-list":
                    return Ok(S.FriendsOf(me).Select(f => FriendData(me, f)));
                case "/relationship/get-user-received":
                    return Ok(S.Requests.Where(r => r.To == me.Id).Select(r => FriendData(me, S.UserById(r.From))));
                case "/relationship/set-user-requested":
                    return Ok(S.Requests.Where(r => r.From == me.Id).Select(r => FriendData(me, S.UserById(r.To))));
                case "/relationship/search-user":
                    var filter = (Arg("filter") ?? "").Trim();
                    return Ok(S.Users.Where(u => u != me && u.HasCharacter && filter.Length > 0 && u.DisplayName.Contains(filter, StringComparison.OrdinalIgnoreCase))
                        .Select(u => FriendData(me, u)));
                case "/relationship/count-new-request":
                    return Ok(S.Requests.Count(r => r.To == me.Id));
                case "/relationship/send-friend-request":
                    if (other == null || other == me || !other.HasCharacter)
                    {
                        return Fail(400, "Người chơi không tồn tại", new string[0]);
                    }
                    int relation = S.Relationship(me, other);
                    if (relation != 0)
                    {
                        return Fail(400, relation == 3 ? "Hai bạn đã là bạn bè" : "Đã có lời mời kết bạn", new string[0]);
                    }
                    if (S.FriendsOf(me).Count() >= MaxFriends)
                    {
                        return Fail(400, "Danh sách bạn bè đã đầy", new string[0]);
                    }
                    var message = Arg("message") ?? "";
                    S.Requests.Add(new State.FriendRequest { From = me.Id, To = other.Id, Message = message });
                    Push(other, MessageGroup.FRIEND, UserFriendAction.NEW_FRIEND_REQUEST, new
                    {
                        UserId = me.Id, UserName = me.DisplayName, me.Level, LastSelectedCharacterIndex = 0, NickName = me.DisplayName, Message = message
                    });
                    return Ok(new string[0]);
                case "/relationship/cancel-friend-request":
                    return Drop(other, me, UserFriendAction.CANCEL_FRIEND_REQUEST);
                case "/relationship/decline-friend-request":
                    return Drop(me, other, UserFriendAction.DECLINE_FRIEND_REQUEST);
                case "/relationship/accept-friend-request":
                    if (other == null || S.Requests.RemoveAll(r => r.From == other.Id && r.To == me.Id) == 0)
                    {
                        return Fail(400, "Lời mời kết bạn không tồn tại", new string[0]);
                    }
                    S.Requests.RemoveAll(r => r.From == me.Id && r.To == other.Id);
                    S.Friends[State.PairKey(me.Id, other.Id)] = DateTime.UtcNow;
                    Push(other, MessageGroup.FRIEND, UserFriendAction.ACCEPT_FRIEND_REQUEST, new
                    {
                        UserId = me.Id, UserName = me.DisplayName, me.Level, LastSelectedCharacterIndex = 0, NickName = me.DisplayName, Message = "",
                        HasGiftDoNotReceived = false, CanSendGift = true, UpdatedAt = DateTime.UtcNow
                    });
                    return Ok(new string[0]);
                case "/relationship/unfriend":
                    if (other == null || !S.Friends.Remove(State.PairKey(me.Id, other.Id)))
                    {
                        return Fail(400, "Hai bạn chưa là bạn bè", new string[0]);
                    }
                    Push(other, MessageGroup.FRIEND, UserFriendAction.UN_FRIEND, new { UserId = me.Id, UserName = me.DisplayName });
                    return Ok(new string[0]);
                case "/relationship/send-gift":
                    var body = Body();
                    var friend = S.UserById(Wire.Str(body, "friendId"));
                    var gift = S.Seed.Gifts.FirstOrDefault(g => g.Id == Wire.Str(body, "giftId"));
                    if (friend == null || !S.IsFriend(me, friend) || gift == null)
                    {
                        return Fail(400, "Không thể tặng quà");
                    }
                    if (gift.RequireLevel > me.Level)
                    {
                        return Fail(400, "Bạn chưa đủ cấp để tặng quà này");
                    }
                    if (!CanSendGift(me, friend))
                    {
                        return Fail(400, "Hôm nay bạn đã tặng quà cho người này rồi");
                    }
                    S.Gifts.Add(new State.GiftRecord { From = me.Id, To = friend.Id, Gift = gift, Time = DateTime.UtcNow });
                    S.Quest(me, 2);
                    me.Count("giftsSent");
                    return Ok(gift.Id);
                case "/relationship/received-all-gift":
                    return Ok(Receive(me, null).Select(g =>
                    {
                        var from = S.UserById(g.From);
                        return new
                        {
                            userName = from.DisplayName,
                            displayName = from.DisplayName,
                            fittings = from.Equipment,
                            indexAvatarFrame = from.AvatarFrame,
                            giftType = g.Gift.Type,
                            amount = g.Gift.Amount,
                            characterIndex = 0
                        };
                    }));
                case "/chat/user":
                    var partners = S.FriendsOf(me).Concat(S.Chats.Where(c => c.From == me.Id || c.To == me.Id).Select(c => S.UserById(c.From == me.Id ? c.To : c.From))).Distinct();
                    return Ok(new
                    {
                        results = partners.Select(p => new { User = p, Last = Conversation(me, p).Select(c => c.Time).DefaultIfEmpty(DateTime.MinValue).Max() })
                            .OrderByDescending(p => p.Last).Select(p => new
                            {
                                userId = p.User.Id,
                                userName = p.User.DisplayName,
                                unreadMessage = S.Chats.Count(c => c.From == p.User.Id && c.To == me.Id && !c.Read),
                                updatedAt = p.Last == DateTime.MinValue ? "" : p.Last.ToString("o"),
                                characterIndex = 0,
                                level = p.User.Level,
                                fittings = p.User.Equipment
                            }).ToList()
                    });
                case "/chat/get-list":
                    var partner = S.UserById(Arg("FriendId"));
                    if (partner == null)
                    {
                        return Fail(400, "Người chơi không tồn tại");
                    }
                    int from = int.TryParse(Arg("FromIndexMessage"), out var f) ? f : int.MaxValue;
                    int size = int.TryParse(Arg("PageSize"), out var n) ? n : 20;
                    return Ok(new
                    {
                        listData = new
                        {
                            results = Conversation(me, partner).Where(c => c.Index < from).OrderByDescending(c => c.Index).Take(size).Select(c =>
                            {
                                var sender = S.UserById(c.From);
                                return new
                                {
                                    fittings = sender.Equipment,
                                    messageContent = c.Text,
                                    isMyMessage = sender == me,
                                    userName = sender.DisplayName,
                                    index = c.Index,
                                    characterIndex = 0,
                                    createdAt = c.Time.ToString("o"),
                                    level = sender.Level
                                };
                            }).ToList()
                        }
                    });
                case "/chat/seen":
                    foreach (var c in S.Chats.Where(c => c.From == Arg("friendId") && c.To == me.Id))
                    {
                        c.Read = true;
                    }
                    return Ok(true);
            }
            return null;
        }

        private IEnumerable<State.ChatMessage> Conversation(User a, User b)
        {
            var key = State.PairKey(a.Id, b.Id);
            return S.Chats.Where(c => State.PairKey(c.From, c.To) == key);
        }

        private string Drop(User to, User from, UserFriendAction action)
        {
            if (to == null || from == null || S.Requests.RemoveAll(r => r.From == from.Id && r.To == to.Id) == 0)
            {
                return Fail(400, "Lời mời kết bạn không tồn tại", new string[0]);
            }
            var other = from == _me ? to : from;
            Push(other, MessageGroup.FRIEND, action, new { UserId = _me.Id });
            return Ok(new string[0]);
        }

        private bool CanSendGift(User me, User friend)
        {
            return !S.Gifts.Any(g => g.From == me.Id && g.To == friend.Id && g.Time.Date == DateTime.UtcNow.Date);
        }

        private List<State.GiftRecord> Receive(User me, User from)
        {
            var gifts = S.Gifts.Where(g => g.To == me.Id && !g.Received && (from == null || g.From == from.Id)).ToList();
            foreach (var g in gifts)
            {
                g.Received = true;
                switch (g.Gift.Type)
                {
                    case 0:
                        S.AddGold(me, g.Gift.Amount);
                        break;
                    case 1:
                        me.Silver += g.Gift.Amount;
                        break;
                    case 2:
                        S.AddExp(me, g.Gift.Amount);
                        break;
                }
            }
            return gifts;
        }

        private object FriendData(User me, User o)
        {
            var request = S.Requests.FirstOrDefault(r => r.From == o.Id && r.To == me.Id || r.From == me.Id && r.To == o.Id);
            int relation = S.Relationship(me, o);
            return new
            {
                userId = o.Id,
                userName = o.DisplayName,
                level = o.Level,
                lastSelectedCharacterIndex = 0,
                nickName = o.DisplayName,
                relationship = relation,
                sentRequestAddFriendMessage = request?.Message ?? "",
                isNewFriend = false,
                isNewRequest = relation == 2,
                fittings = new
                {
                    HEAD = o.Equipment.GetValueOrDefault(Brirovel.Common.Enum.BodyPositionEnum.HEAD),
                    UPPER_BODY = o.Equipment.GetValueOrDefault(Brirovel.Common.Enum.BodyPositionEnum.UPPER_BODY),
                    LOWER_BODY = o.Equipment.GetValueOrDefault(Brirovel.Common.Enum.BodyPositionEnum.LOWER_BODY),
                    FOOT = o.Equipment.GetValueOrDefault(Brirovel.Common.Enum.BodyPositionEnum.FOOT)
                },
                hasGiftDoNotReceived = S.Gifts.Any(g => g.From == o.Id && g.To == me.Id && !g.Received),
                canSendGift = relation == 3 && CanSendGift(me, o),
                UpdatedAt = S.Friends.TryGetValue(State.PairKey(me.Id, o.Id), out var since) ? since : DateTime.UtcNow
            };
        }
    }
}
