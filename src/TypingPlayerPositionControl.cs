/*
 * Chooses which predefined seat transforms are used for a given player count and caches them in
 * ActiveTrans. GetPostion then indexes that cache by player index. GetPositionPlayers must run
 * before GetPostion, because ActiveTrans starts empty and is cleared on every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class TypingPlayerPositionControl : MonoBehaviour
{
    /// <summary>
    /// The inspector list needs at least 12 transforms, since the highest index read is 11.
    /// </summary>
    [SerializeField] private List<Transform> playerTrans;
    /// <summary>
    /// The same list instance is returned to callers and rewritten by the next GetPositionPlayers
    /// call. Any reference a caller keeps changes with it.
    /// </summary>
    public List<Transform> ActiveTrans { get; set; } = new List<Transform>(10);
    public Transform GetPostion(int i)
    {
        return ActiveTrans[i];
    }

    /// <summary>
    /// Counts 1 to 7 each map to a fixed set of seats, with 7 getting only seat 11. Any other count
    /// clears the cache and returns null.
    /// </summary>
    public List<Transform> GetPositionPlayers(int numberPlayer)
    {
        ActiveTrans.Clear();
        switch (numberPlayer)
        {
            case 1:
                ActiveTrans.Add(playerTrans[8]);
                return ActiveTrans;
            case 2:
                ActiveTrans.Add(playerTrans[1]);
                ActiveTrans.Add(playerTrans[4]);
                return ActiveTrans;
            // Example: three players take seats 6, 8 and 10, so GetPostion(1) then returns
            // playerTrans[8].
            case 3:
                ActiveTrans.Add(playerTrans[6]);
                ActiveTrans.Add(playerTrans[8]);
                ActiveTrans.Add(playerTrans[10]);
                return ActiveTrans;
            case 4:
                ActiveTrans.Add(playerTrans[1]);
                ActiveTrans.Add(playerTrans[2]);
                ActiveTrans.Add(playerTrans[3]);
                ActiveTrans.Add(playerTrans[4]);
                return ActiveTrans;
            case 5:
                ActiveTrans.Add(playerTrans[6]);
                ActiveTrans.Add(playerTrans[7]);
                ActiveTrans.Add(playerTrans[8]);
                ActiveTrans.Add(playerTrans[9]);
                ActiveTrans.Add(playerTrans[10]);
                return ActiveTrans;
            case 6:
                ActiveTrans.Add(playerTrans[0]);
                ActiveTrans.Add(playerTrans[1]);
                ActiveTrans.Add(playerTrans[2]);
                ActiveTrans.Add(playerTrans[3]);
                ActiveTrans.Add(playerTrans[4]);
                ActiveTrans.Add(playerTrans[5]);
                return ActiveTrans;
            case 7:
                ActiveTrans.Add(playerTrans[11]);
                return ActiveTrans;
            default:
                return null;
        }
    }
}
