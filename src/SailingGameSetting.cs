/*
 * Finds the child named MenuPanel at Start and opens it when Escape is pressed, because
 * IsUICompActive returns false.
 */
using UnityEngine;

public class SailingGameSetting : MonoBehaviour
{
    GameObject MenuPanel;
    private void Start()
    {
        MenuPanel = gameObject.transform.Find("MenuPanel").gameObject;
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !IsUICompActive())
        {
            MenuPanel.SetActive(true);
        }
    }

    private bool IsUICompActive()
    {
        return false;
    }
}
