/*
 * Holds a level string and its text label, and exposes the most recently awakened instance through
 * the static Instance field.
 */
using TMPro;
using UnityEngine;

namespace DraneTia
{
    public class LeaderboardLevel : MonoBehaviour
    {
        public static LeaderboardLevel Instance;
        public string Level;
        public TMP_Text CurrentLevel_txt;

        private void Awake()
        {
            Instance = this;
        }
    }
}
