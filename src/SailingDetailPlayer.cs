/*
 * Init only writes the given player name to the error log.
 */
using UnityEngine;

public class SailingDetailPlayer : MonoBehaviour
{
    public void Init(string playerName)
    {
        Debug.LogError("EDG JDOE NAME: "+ playerName);
    }
}
