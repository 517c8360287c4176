/*
 * Owns the game's audio sources and persists on/off choices through PlayerPrefs under two keys,
 * one for background music and one for effects. Start restores volumes from those keys, gives a
 * stored VolumeValue float priority for the background track, and seeds any missing key with 1.
 * The check-status methods set volumes to exactly 0 or 1 and write the matching key. The play
 * methods trigger win, lose or balloon sounds and stop background music through a coroutine for a
 * fixed delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DraneTia
{
    /// <summary>
    /// RequireComponent makes Unity add a Toggle to the GameObject if none exists, so the
    /// GetComponent calls in Awake find one.
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    public class SoundControl : SimpleSingleton<SoundControl>
    {
        private readonly string SoundKey = "TypingGameSound";
        private readonly string EffectKey = "TypingGameEffect";

        private Toggle BG_SoundStatus;
        private Toggle Effect_SoundStatus;

        public AudioSource BG_Sound;

        public AudioSource BrokenBalloon_Sound;

        public AudioSource Win_Sound;

        public AudioSource Lose_Sound;

        public AudioSource Applause_Sound;

        private void Awake()
        {
            BG_SoundStatus = GetComponent<Toggle>();
            // GetComponent returns the same Toggle both times, so both fields refer to one
            // component.
            Effect_SoundStatus = GetComponent<Toggle>();
        }

        private void Start()
        {
            // Runs in Start, after Awake has fetched the toggle; called any earlier, it would
            // dereference unassigned fields.
            CheckSoundSaved();
            if (PlayerPrefs.HasKey(SoundKey))
            {
                if (PlayerPrefs.HasKey("VolumeValue"))
                {
                    BG_Sound.volume = PlayerPrefs.GetFloat("VolumeValue");
                }
                else
                {
                    // GetInt yields the stored 0 or 1, which becomes volume 0 or 1.
                    BG_Sound.volume = PlayerPrefs.GetInt(SoundKey);
                }
                // The effect sources first take the background key here and are overwritten below
                // when EffectKey exists; Applause_Sound is not touched in this step.
                BrokenBalloon_Sound.volume = PlayerPrefs.GetInt(SoundKey);
                Win_Sound.volume = PlayerPrefs.GetInt(SoundKey);
                Lose_Sound.volume = PlayerPrefs.GetInt(SoundKey);
            }
            else
            {
                // On a first run only the default key is written, and the volumes keep whatever
                // the AudioSources were set to.
                PlayerPrefs.SetInt(SoundKey, 1);
            }
            if (PlayerPrefs.HasKey(EffectKey))
            {
                var effectValue = PlayerPrefs.GetInt(EffectKey);
                BrokenBalloon_Sound.volume = effectValue;
                Win_Sound.volume = effectValue;
                Lose_Sound.volume = effectValue;
                Applause_Sound.volume = effectValue;
            }
            else
            {
                PlayerPrefs.SetInt(EffectKey, 1);
            }
        }
        public void CheckSoundSaved()
        {
            bool soundStatus = false;
            // GetInt returns 0 when IsOn is missing, so the toggle starts off until that key is
            // stored with a non-zero value.
            if (PlayerPrefs.GetInt("IsOn") == 0)
            {
                soundStatus = false;
            }
            else
            {
                soundStatus = true;
            }
            BG_SoundStatus.isOn = soundStatus;
            Effect_SoundStatus.isOn = soundStatus;
        }
        void Update()
        {
			CheckSound();
        }
        #region Background sound
        public void BG_SoundCheckStatus(bool IsPlaySound)
        {
            if (IsPlaySound)
            {
                BG_Sound.volume = 1f;
                // Writes only the on/off key and leaves VolumeValue unchanged, so a stored
                // VolumeValue still takes priority at the next Start.
                PlayerPrefs.SetInt(SoundKey, 1);
            }
            else
            {
                BG_Sound.volume = 0f;
                PlayerPrefs.SetInt(SoundKey, 0);
            }
        }
        #endregion

        #region Effect sound
        public void Effect_SoundCheckStatus(bool IsPlaying)
        {
            if (IsPlaying)
            {
                BrokenBalloon_Sound.volume = 1f;
                Win_Sound.volume = 1f;
                Applause_Sound.volume = 1f;
                Lose_Sound.volume = 1f;
                PlayerPrefs.SetInt(EffectKey, 1);
            }
            else
            {
                BrokenBalloon_Sound.volume = 0f;
                Win_Sound.volume = 0f;
                Applause_Sound.volume = 0f;
                Lose_Sound.volume = 0f;
                PlayerPrefs.SetInt(EffectKey, 0);
            }
        }
        #endregion

        #region Effect sound
        public void CheckSound()
        {
        }
        public void PlayWinSound()
        {
            Win_Sound.Play();
            Applause_Sound.Play();

            // Background music stops at once and starts again from the beginning after 4 seconds.
            StartCoroutine(
                WaitSoundBGWWin()
            );
        }

        public void PlayLoseSound()
        {
            Lose_Sound.Play();

            StartCoroutine(
                WaitSoundBGWLose()
            );
        }

        public void PlayBrokenBalloonSound()
        {
            BrokenBalloon_Sound.Play();
        }
        #endregion

        IEnumerator WaitSoundBGWWin()
        {
            BG_Sound.Stop();

            // WaitForSeconds uses scaled time, so a timeScale of 0 holds back the restart.
            yield return new WaitForSeconds(4);

            BG_Sound.Play();
        }

        IEnumerator WaitSoundBGWLose()
        {
            BG_Sound.Stop();

            // The lose delay is 2.5 seconds, shorter than the 4-second win delay.
            yield return new WaitForSeconds(2.5f);

            BG_Sound.Play();
        }
    }
}
