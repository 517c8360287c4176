/*
 * Plain event payloads. One carries the name and password of a clicked room; the other carries a
 * room's info with a flag saying whether it was removed.
 */
using Pathfinding.Serialization.JsonFx;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class RoomItemClickEvent
{
    public string roomName;
    public string pass;

    public RoomItemClickEvent(string roomName, string pass)
    {
        this.roomName = roomName;
        this.pass = pass;
    }
}
public class RoomListOnChangeEvent
{
    public bool isRemove;
    public SailingGameRoomInfo roomInfo;

    public RoomListOnChangeEvent(bool isRemove, SailingGameRoomInfo roomInfo)
    {
        this.isRemove = isRemove;
        this.roomInfo = roomInfo;
    }
}
