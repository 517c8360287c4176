/*
 * A MonoBehaviour whose Start and Update methods both have empty bodies.
 */
using DraneTia.APIDataType;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RoomFind : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
