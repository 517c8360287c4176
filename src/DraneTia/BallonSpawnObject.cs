/*
 * Exposes the most recently awakened component as the static Instance, which Awake assigns.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraneTia
{
    public class BallonSpawnObject : MonoBehaviour 
    {
        public static BallonSpawnObject Instance
        {
            get;
            private set;
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
