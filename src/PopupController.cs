/*
 * Lets Enter/Return confirm a popup by selecting and invoking its accept button, checked every
 * frame while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupController : MonoBehaviour
{
    [SerializeField] private Button acceptBtn;
    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            acceptBtn.Select();
            acceptBtn.onClick.Invoke();
        }
    }
}
