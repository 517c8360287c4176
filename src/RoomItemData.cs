/*
 * Attaches an id and room info to a game object.
 */
using Photon.Realtime;
using UnityEngine;

public class RoomItemData : MonoBehaviour
{
    public int id;

    public SailingGameRoomInfo roomInfo;
}
