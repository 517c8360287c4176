/*
 * Caches the Toggle on its own GameObject in Awake and holds a sound key string and a reference to
 * a checkmark object for background sound.
 */
using DraneTia;
using UnityEngine;
using UnityEngine.UI;

namespace DraneTia
{
    public class GameControl : MonoBehaviour
    {
        void Awake()
        {
            BG_SoundStatus = GetComponent<Toggle>();
        }

        readonly string SoundKey = "TypingGameSound";

        [Header("TypingGame_Multiplayer")]
        private Toggle BG_SoundStatus;
        public GameObject CheckMarkBGSound;
    }
}
