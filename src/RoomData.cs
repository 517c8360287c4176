/*
 * Holds room state shared across scenes: game type, room mode and flags. It also holds a room
 * detail whose setter loads the RoomUI scene additively whenever a non-null detail is assigned.
 */
using UnityEngine;
using Brirovel.Room;
public class RoomData : Singleton<RoomData>
{
    public GameType GameType;
    public RoomMode Mode { get; set; }
    public bool IsCreateRoomPermisson { get; set; }
    private RoomDetail _detail;
    public RoomDetail Detail
    {
        get => _detail;
        set
        {
            _detail = value;
            if (_detail)
            {
                Singleton<SceneBase>.Instance.LoadScene("RoomUI", UnityEngine.SceneManagement.LoadSceneMode.Additive, false);
            }
        }
    }
    public bool IsOpenListRoom { get; set; }
}
