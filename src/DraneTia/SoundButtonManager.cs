/*
 * Mirrors and toggles the sound settings held by the SoundControl singleton. Every frame, Update
 * shows each check mark only while the matching source volume is non-zero, reading Win_Sound's
 * volume to represent all effect sounds. The button actions call SoundControl with the opposite of
 * the current volume state, so the check marks change on the next frame rather than inside the
 * action.
 */
using DraneTia;
using UnityEngine;
using UnityEngine.UI;

namespace DraneTia
{
    public class SoundButtonManager : MonoBehaviour
    {
        [SerializeField]
        GameObject CheckMarkBGSound;
        [SerializeField]
        GameObject CheckMarkEffectSound;
        // Start is called before the first frame update
        void Start()
        {
  
        }
        // Update is called once per frame
        void Update()
        {
            // Any non-zero volume, including a fractional one restored from a saved value, counts
            // as on.
            if (SimpleSingleton<SoundControl>.Instance.BG_Sound.volume == 0)
            {
                CheckMarkBGSound.SetActive(false);
            }
            else
            {
                CheckMarkBGSound.SetActive(true);
            }
            if (SimpleSingleton<SoundControl>.Instance.Win_Sound.volume == 0)
            {
                CheckMarkEffectSound.SetActive(false);
            }
            else
            {
                CheckMarkEffectSound.SetActive(true);
            }
        }

        public void BGSoundButtonAction()
        {
            // Checks for exactly 0 to decide the flip, so a fractional background volume is
            // switched off and later restored to full volume.
            if (SimpleSingleton<SoundControl>.Instance.BG_Sound.volume == 0)
            {
                SimpleSingleton<SoundControl>.Instance.BG_SoundCheckStatus(true);
            }
            else
            {
                SimpleSingleton<SoundControl>.Instance.BG_SoundCheckStatus(false);
            }

        }
        public void EffectSoundButtonAction()
        {
            // Win_Sound alone decides the effect state, although Effect_SoundCheckStatus sets all
            // four effect sources together.
            if (SimpleSingleton<SoundControl>.Instance.Win_Sound.volume == 0)
            {
                SimpleSingleton<SoundControl>.Instance.Effect_SoundCheckStatus(true);
            }
            else
            {
                SimpleSingleton<SoundControl>.Instance.Effect_SoundCheckStatus(false);
            }
        }
    }
}
