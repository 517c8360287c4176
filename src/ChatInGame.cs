/*
 * Wires a click handler onto a chat button, taken from the Inspector or else from a Button on the
 * same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatInGame : MonoBehaviour
{
    [SerializeField] private Button ChatBtn;

    private void Awake()
    {
        if (ChatBtn == null)
        {
            ChatBtn = this.gameObject.GetComponent<Button>();
        }

        // If neither source yields a Button, no listener is attached.
        if (ChatBtn != null)
        {
            ChatBtn.onClick.AddListener(OpenChatUI);
        }
    }

    private void OpenChatUI()
    {
        IsUICompActive();
    }

    private bool IsUICompActive()
    {
        return false;
    }
}
