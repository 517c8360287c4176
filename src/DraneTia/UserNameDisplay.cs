/*
 * Shows the account's display name and the level stored in PlayerPrefs under "UserLevel". It reads
 * that key every frame and rewrites the level text only when the value changes. A missing key
 * reads as 0.
 */
using UnityEngine;
namespace DraneTia
{
    public class UserNameDisplay : MonoBehaviour
    {
        [SerializeField] private TMPro.TMP_Text text;
        [SerializeField] private TMPro.TMP_Text level_text;
        private const string UserLevel = "UserLevel";
        private int userLevel;

        private void Start()
        {
            gameObject.SetActive(true);
            text.text = Singleton<Config>.Instance.UserInfo.displayName;
            userLevel = PlayerPrefs.GetInt(UserLevel);
            UpdateUI(userLevel);
        }

        private void Update()
        {
            // Reading each frame picks up level changes written to PlayerPrefs elsewhere without
            // any event.
            int level = PlayerPrefs.GetInt(UserLevel);
            if (userLevel != level)
            {
                userLevel = level;
                level_text.text = level.ToString();
            }
        }

        private void UpdateLevel()
        {
           
        }

        private void UpdateUI(int level)
        {
            level_text.text = level.ToString();
        }
    }
}
