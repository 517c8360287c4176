/*
 * Exposes the most recently awakened instance and its array of player-position objects through a
 * static accessor.
 */
using UnityEngine;

namespace DraneTia.Multi.TypingGame
{
    public class MultiTG_Spawner : MonoBehaviour
    {
        public static MultiTG_Spawner Instance { get; private set; }

        public GameObject[] playerPosition;

        private void Awake()
        {
            Instance = this;
        }
    }
}
