/*
 * Keeps the player's last local position and sends it through API.SaveLastPosition when the
 * application quits. Before sending, it reads the position from the parent of a vThirdPersonCamera
 * if one exists. Otherwise it sends the last value given to GetPlayerPosition, which starts at the
 * origin.
 */
using Newtonsoft.Json;
using UnityEngine;

public class PlayerPositionSave : MonoBehaviour
{
    public static PlayerPositionSave Instance;
    private Vector3 playerPosition = new Vector3(0, 0, 0);
    private string accessToken;

    private void Awake()
    {
        Instance = this;

        // The spawner placement and token read happen only if SpawnerPlaceObject.Instance already
        // exists during this Awake.
        if (SpawnerPlaceObject.Instance)
        {
            SpawnerPlaceObject.Instance.transform.localPosition = Singleton<Config>.Instance.SpawnerPlace;

            accessToken = Singleton<Config>.Instance.UserData.data.access_token;
        }
    }

    private void OnDestroy()
    {
    }

    private void OnApplicationQuit()
    {
        CheckPlayerDestroyed();
        SavePlayerPosition();
    }

    private void CheckPlayerDestroyed()
    {
        // The camera's parent is taken as the player root. If no camera is in the scene, the
        // stored position stays as it was.
        var playerManager = FindObjectOfType<vThirdPersonCamera>();
        if (playerManager != null)
            GetPlayerPosition(playerManager.transform.parent.localPosition);
    }

    public void GetPlayerPosition(Vector3 playerPos)
    {
        playerPosition = playerPos;
    }

    public void SavePlayerPosition()
    {
        Position pos = new Position();
        pos.x = playerPosition.x;
        pos.y = playerPosition.y;
        pos.z = playerPosition.z;

        API.SaveLastPosition(JsonConvert.SerializeObject(pos));

        string log = ($"Player {Singleton<Config>.Instance.UserInfo.displayName} save pos: {JsonConvert.SerializeObject(pos)}");
    }
}
