/*
 * Holds static recording, speaking, speaker and volume values that any code can share; the
 * component itself has no behaviour.
 */
using UnityEngine;

public class LocalVariable : MonoBehaviour
{
    public static bool isRecord = true;
    public static bool IsSpeak = true;
    public static uint SpeakerMine = 0;
    public static uint VolumeMine = 0;
    public static uint SpeakerOther = 0;
    public static uint VolumeOther = 0;
}
