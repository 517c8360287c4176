/*
 * Describes a game room: region, name, id, owner, password, game type, and the lists of users and
 * teams in it.
 */
using Brirovel.Common.DTO;
using Brirovel.Room;
using Newtonsoft.Json;
using System.Collections.Generic;

public class RoomInfo
{
    public string RegionId { get; set; }
    public string RoomName { get; set; }
    public string RoomId { get; set; }
    public string RoomOwner { get; set; }
    public string Password { get; set; }
    public GameType GameType { get; set; }
    public List<UserInfo> listUsers { get; set; }
    public List<TeamInfo> ListTeamInfos { get; set; }
}
