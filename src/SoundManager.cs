/*
 * Plays effect and background clips, loaded by name from the Sounds resources, through a singleton
 * that is created on first use and kept across scene loads. Initilize must run before anything
 * else: it binds the object's AudioSources, index 0 for background and index 1 for effects, and
 * applies the volumes from Config. After that, the volume setters change each source directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {

    private AudioSource _sfxSource;

    private AudioSource _bgSource;

    private static SoundManager _instance;

    public static SoundManager Instance {
        get {
            // Unity's == also treats a destroyed instance as null, so in that case a new one is
            // created.
            if (_instance == null)
            {
                _instance = Instantiate(Resources.Load<SoundManager>("Sounds/SoundManager"));
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }
    private Dictionary<string, AudioClip> dict = new Dictionary<string, AudioClip>();

    private float[] volumes = { 1, .3f, .3f, .3f};

    public void Initilize() {
        // Needs at least two AudioSources on this object, otherwise audios[1] throws.
        AudioSource[] audios = GetComponents<AudioSource>();
        if (_sfxSource == null)
        {
            this._sfxSource = audios[1];
        }
        if (_bgSource == null)
        {
            this._bgSource = audios[0];
        }

        _sfxSource.volume = Config.Instance.SfxVolume;
        _bgSource.volume = Config.Instance.BgVolume;
    }

    AudioClip GetAudioClip(string name)
    {
        return Resources.Load<AudioClip>("Sounds/" + name);
    }
    public void PlaySfx(string key) {
        _sfxSource.PlayOneShot(this.GetAudioClip(key), Config.Instance.SfxVolume);
    }

    public void PlaySoundBackground(string key, bool isLoop = true, float delay = 0) {
        _bgSource.clip = this.GetAudioClip(key);
        _bgSource.loop = isLoop;
        _bgSource.PlayDelayed(delay);
    }

    public void SetBackgroundSoundVolume(float bgVolume)
    {
        this._bgSource.volume = bgVolume;
    }

    public void SetSfxSoundVolume(float sfxVolume)
    {
        this._sfxSource.volume = sfxVolume;
    }
}
