/*
 * Closes the emoji popup by deactivating it when its close button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class PopupEmoji : MonoBehaviour
{
    [SerializeField] private Button btnClose;

    private void OnEnable()
    {
        // Clearing listeners first keeps repeated enables from stacking duplicate close handlers.
        btnClose.onClick.RemoveAllListeners();
        btnClose.onClick.AddListener(() => { gameObject.SetActive(false); });
    }
}
