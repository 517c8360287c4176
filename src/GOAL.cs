/*
 * When a 3D trigger tagged Player touches the goal, it saves the next scene's build index as the
 * level reached (unless a higher level is already saved) and shows the completion panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GOAL : MonoBehaviour
{
    public GameObject level_complete;
    public int unlock;


    void Start()
    {
        Time.timeScale = 1f;
        unlock = SceneManager.GetActiveScene().buildIndex + 1;
        level_complete.SetActive(false);
    }

    void OnTriggerEnter(Collider target)
    {
        if (target.CompareTag("Player"))
        {
            PlayerPrefs.SetInt("levelReached", Mathf.Max(unlock, PlayerPrefs.GetInt("levelReached", 0)));
            level_complete.SetActive(true);
        }
    }
}
