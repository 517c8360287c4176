/*
 * Shared registry of the players in the current map, matched by player name. Adding ignores a name
 * that is already present and forwards each new player to the lobby room manager when one exists.
 * Removal matches names regardless of case.
 */
using System;
using System.Linq;
using DraneTia;
using System.Collections.Generic;
using com.ootii.Messages;
using Photon.Pun;
using PlayFab.AuthenticationModels;
using UnityEngine;

public class SyncData : Singleton<SyncData>
{
    public List<UserInMap> ListPlayerInMap { get; set; } = new List<UserInMap>();

    public Dictionary<string, SyncInput> Data = new Dictionary<string, SyncInput>();

    public List<string> PlayerVisible { get; set; } = new List<string>(50);

    public void AddPlayer(UserInMap player)
    {
        // This duplicate check is case-sensitive, unlike RemovePlayer.
        if(ListPlayerInMap.Select(x => x.PlayerName).Contains(player.PlayerName)) return;
        ListPlayerInMap.Add(player);
        if (DraneTia.LobbyRoomManager.Instance)
        {
            DraneTia.LobbyRoomManager.Instance.InitPlayer(player);
        }
    }

    public void ClearPlayers()
    {
        ListPlayerInMap.Clear();
    }
    
    

    public void RemovePlayer(string playerName)
    {
        // Both names are upper-cased before comparing, so "abc" removes an entry stored as "ABC".
        var temp = ListPlayerInMap.FirstOrDefault(player => player.PlayerName.ToUpper().Equals(playerName.ToUpper()));
        if(temp != null && !temp.Equals(null))
            ListPlayerInMap.Remove(temp);
    }
}
