/*
 * Plain data containers: ready user ids, a reward entry with id, index and amount, an empty
 * reconnect-invite response and a list of user ids connected to a game.
 */
using System.Collections.Generic;

namespace _1.Game.Scripts.DTO
{
    public class ReadyPlayersDTO
    {
        public List<string> ListUserIdReady { get; set; }
    }

    public class RewardItem
    {
        public string Id { get; set; }
        public int Index { get; set; }
        public int Amount { get; set; }
    }

    public class InviteReconnectResponse
    {
    }

    public class UserConnectGameDTO
    {
        public List<string> ListUserConnectGame {get;set;}
    }
}
