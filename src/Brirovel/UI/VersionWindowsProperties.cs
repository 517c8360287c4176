/*
 * Gives a window an exit button, wired up in Awake, that quits the application when clicked.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brirovel.UI
{
    [Serializable]
    public class VersionWindowsProperties : MonoBehaviour
    {
        [SerializeField] private TMP_Text message;
        [SerializeField] private Button exitButton;

        protected void Awake()
        {
            exitButton?.onClick.AddListener(OnExitButtonClicked);
        }
        
        private void OnExitButtonClicked()
        {
            // Application.Quit closes a player build; in the Unity editor it has no effect.
            Application.Quit();
        }

        protected void OnPropertiesSet()
        {
        }
    }
}
