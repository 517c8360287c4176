// Stand-in for Unity's UnityEngine.AudioSource, AudioSettings and Microphone (engine not available here).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private float _volume = 1f;

        public bool isPlaying { get; private set; }
        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public float volume
        {
            get => _volume;
            set => _volume = Mathf.Clamp(value, 0f, 1f);
        }

        public void Play() => isPlaying = true;

        // There is no sound output, so a delayed start is playing from the call on.
        public void PlayDelayed(float delay) => Play();

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }

    public static class AudioSettings
    {
        public static int outputSampleRate { get; set; } = 48000;
    }

    // One recording device that hears silence (there is no sound hardware here): a recording is a blank clip.
    public static class Microphone
    {
        public static string[] devices => new[] { "Microphone" };

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            return new AudioClip { name = deviceName, length = lengthSec };
        }

        public static int GetPosition(string deviceName) => 0;
    }
}
