/*
 * Keeps a player name in PlayerPrefs under "PlayerName". On Start it fills the TMP input field on
 * the same object with any saved name, and SetPlayerName saves a new one. RequireComponent makes
 * Unity add the input field together with this component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DraneTia
{
    [RequireComponent(typeof(TMPro.TMP_InputField))]
    public class PlayerNameInputField : MonoBehaviour
    {
        // Start is called before the first frame update
        #region UNITY

        void Start()
        {
            string defaultName = string.Empty;
            TMPro.TMP_InputField _inputField = this.GetComponent<TMPro.TMP_InputField>();
            if (_inputField != null)
            {
                // With no saved key, the field keeps whatever text it already had.
                if (PlayerPrefs.HasKey(PlayerNameInputField.playerNamePrefKey))
                {
                    defaultName = PlayerPrefs.GetString(PlayerNameInputField.playerNamePrefKey);
                    _inputField.text = defaultName;
                }
            }
        }

        #endregion

        #region Public Methods

        public void SetPlayerName(string value)
        {
            // A null or empty value is logged and leaves the saved name unchanged. A value made
            // only of spaces is accepted and stored.
            if (string.IsNullOrEmpty(value))
            {
                Debug.Log("Player Name is null or empty");
                return;
            }

            // PlayerPrefs writes to disk on PlayerPrefs.Save or on a normal quit, so a crash
            // before then can lose the value.
            PlayerPrefs.SetString(playerNamePrefKey, value);
        }

        #endregion    

        #region Private Constants
        // Store the PlayerPref Key to avoid typos
        const string playerNamePrefKey = "PlayerName";

        #endregion
    }
}
