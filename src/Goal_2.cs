/*
 * As soon as the scene starts, saves the next build index as the level reached and shows the
 * completion panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Goal_2 : MonoBehaviour
{
    public GameObject level_complete;
    public int unlock;

    // Start is called before the first frame update
    void Start()
    {
        unlock = SceneManager.GetActiveScene().buildIndex + 1;
        PlayerPrefs.SetInt("levelReached", Mathf.Max(unlock, PlayerPrefs.GetInt("levelReached", 0)));
        level_complete.SetActive(true);
    }
}
