/*
 * Lists the four friend tabs and marks a tab button as selected or not. Selecting disables its
 * Button, which is fetched once through GetComponent and cached, and shows the selected image.
 * Deselecting reverses both.
 */
using UnityEngine;

public enum FriendTab
{
    MyFriend,
    MyRequest,
    MyReceive,
    Find
}

[RequireComponent(typeof(UnityEngine.UI.Button))]
public class UIFriendTabButton : MonoBehaviour
{
    [SerializeField] UnityEngine.UI.Image imgSelected;

    private UnityEngine.UI.Button _button;
    public UnityEngine.UI.Button Button
    {
        get
        {
            if(_button == null)
            {
                _button = GetComponent<UnityEngine.UI.Button>();
            }
            return _button;
        }
    }

    public void OnSelected()
    {
        Button.interactable = false;
        imgSelected.gameObject.SetActive(true);
    }

    public void OnDeselected()
    {
        Button.interactable = true;
        imgSelected.gameObject.SetActive(false);
    }
}
