/*
 * Trigger zone for an NPC that reacts only to the local player (IsMine). On entering, it publishes
 * its RoomDetail and the matching game type to RoomData and posts a trigger request for its Id. On
 * leaving, it removes the RoomUI scene and clears that room state. OnTriggerStay posts again while
 * the player's IdNpcTarget equals this Id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DraneTia;

public class NPC : MonoBehaviour {
    [SerializeField] private RoomDetail detail;

    public string Id { get; set; }

    private void OnTriggerEnter (Collider other) {
        WorldPlayer player = other.GetComponent<WorldPlayer> ();
        Debug.LogError("Is mine: " + (player && player.IsMine));
        if (player && player.IsMine) {
            player.IdNpcTarget = Id;
            
            RoomData.Instance.Detail = detail;
            SetGameType(detail);
            
            Debug.LogError("RoomDetail dialogType" + detail.dialogType);
            
            // StartCoroutine runs the coroutine up to its first yield at once, so when Id is
            // already set the request is posted before IdNpcTarget is cleared below.
            StartCoroutine (IEPostAfterInitNPC ());

            player.IdNpcTarget = null;
            Config.Instance.MyPlayer.ChangeState (StateMove.Normal);
        }

    }

    /// <summary>
    /// Waits frame by frame until Id is non-empty, then posts one trigger with the map id read when
    /// the coroutine started.
    /// </summary>
    private IEnumerator IEPostAfterInitNPC () {
        float timeout = 3f;
        string mapId = Config.Instance.MapId;
        while (true) {
            if (!string.IsNullOrEmpty (Id)) {
                if (timeout < 0f) {
                    break;
                }

                timeout -= Time.deltaTime;
                API.PostTriggerNPC (mapId, Id, 1, 0, 0);
                break;
            }

            yield return null;
        }
    }

    private void SetGameType(RoomDetail roomDetail)
    {
        // Both typing dialog types map to TypingGame; any unlisted type gives None.
        switch (roomDetail.dialogType)
        {
            case DialogType.MATH:
                RoomData.Instance.GameType = Brirovel.Room.GameType.MathBattleGame;
                break;
            
            case DialogType.TYPING_ONLINE:
                RoomData.Instance.GameType = Brirovel.Room.GameType.TypingGame;
                break;
            
            case DialogType.TYPING_OFFLINE:
                RoomData.Instance.GameType = Brirovel.Room.GameType.TypingGame;
                break;
            
            default:
                RoomData.Instance.GameType = Brirovel.Room.GameType.None;
                break;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        WorldPlayer player = other.GetComponent<WorldPlayer>();
        if (player && player.IsMine)
        {
            SceneBase.Instance.RemoveScene("RoomUI");
            RoomData.Instance.Detail = null;
            RoomData.Instance.GameType = Brirovel.Room.GameType.None;
            RoomData.Instance.IsOpenListRoom = false;
            player.IdNpcTarget = null;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        WorldPlayer player = other.GetComponent<WorldPlayer>();
        // OnTriggerEnter clears IdNpcTarget right after setting it, so this branch runs only if
        // IdNpcTarget is set to this Id again while the player stays inside.
        if (player && player.IsMine && !string.IsNullOrEmpty (Id)
            && player.IdNpcTarget == Id)
        {
            StartCoroutine (IEPostAfterInitNPC ());
            player.IdNpcTarget = null;
            Config.Instance.MyPlayer.ChangeState (StateMove.Normal);
        }
    }
}
