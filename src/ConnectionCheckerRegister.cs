/*
 * Starts the first connection check as a coroutine run by this component when its Start runs.
 */
using UnityEngine;

public class ConnectionCheckerRegister : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(ConnectionChecker.Instance.CheckInternetConnection());
    }
}
