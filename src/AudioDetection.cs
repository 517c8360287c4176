/*
 * Starts a looping recording from the first microphone on Awake, but only when the Agora voice
 * type is selected and a device exists, and turns the newest block of samples into a loudness
 * value. GetLoundnessFromMicrophone passes the device's current write position and the recorded
 * clip to GetLoundnessFromAudio. That method averages the absolute sample values over the
 * sampleWindow samples that end at that position.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioDetection : MonoBehaviour
{
    AudioClip microphoneClip;
    public int sampleWindow = 64;
    [Header("Select Type Voice")]
    public VoiceEnum typeVoice;

    public enum VoiceEnum
    {
        Agora,
        Unity_Voice
    }

    void Awake()
    {
        MicrophoneDetect();
    }

    void Start()
    {
    }

    public void MicrophoneDetect()
    {
        if (typeVoice == VoiceEnum.Agora && Microphone.devices.Length > 0)
        {
            string microphone = Microphone.devices[0];
            // Records into a 20-second looping clip at the output sample rate, so the write
            // position wraps back to zero once the clip is full.
            microphoneClip = Microphone.Start(microphone, true, 20, AudioSettings.outputSampleRate);
        }
    }

    public float GetLoundnessFromMicrophone()
    {
        return GetLoundnessFromAudio(Microphone.GetPosition(Microphone.devices[0]), microphoneClip);
    }

    //get data from microphone into audioclip
    //get a +/- value for looudness
    public float GetLoundnessFromAudio(int clipPosition, AudioClip clip)
    {
        // The window ends at the write position, so just after the clip wraps the position is
        // below sampleWindow and 0 is returned instead of reading at a negative offset; e.g.
        // position 40 with a window of 64 gives -24, so 0.
        int startPosition = clipPosition - sampleWindow;

        if (startPosition < 0)
            return 0;
        float[] waveData = new float[sampleWindow];
        clip.GetData(waveData, startPosition);

        //compute looud
        float totalLoudness = 0;
        for (int i = 0; i < sampleWindow; i++)
        {
            totalLoudness += Mathf.Abs(waveData[i]);
        }

        // Mean absolute amplitude; e.g. 64 samples whose magnitudes sum to 3.2 give 0.05.
        return totalLoudness / sampleWindow;
    }
}
