/*
 * Locks the level buttons beyond saved progress, and loads a level by scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level_manager : MonoBehaviour
{
    public Button[] levelButtons;

    public void Start()
    {
        int levelReached = PlayerPrefs.GetInt("levelReached",1);

        for (int i = 0; i < levelButtons.Length; i++)
        {
            // Button i stands for level i+1. With levelReached 3, buttons 0 to 2 stay usable. The
            // default of 1 leaves only the first open.
            if (i + 1 > levelReached)
                levelButtons[i].interactable = false;
        }
    }

    public void LoadLevel(string Name)
    {
        SceneManager.LoadScene(Name);
    }
}
