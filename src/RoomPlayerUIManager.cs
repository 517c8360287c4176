using UnityEngine;

/// <summary>
/// Shows one seat's state using three icons, with exactly one active at a time: unavailable after
/// ResetIcons, then available or full after UpdatePlayerIcon.
/// </summary>
public class RoomPlayerUIManager : MonoBehaviour
{
    [SerializeField] private GameObject unavailableIcon;
    [SerializeField] private GameObject availableIcon;
    [SerializeField] private GameObject fullIcon;

    public void UpdatePlayerIcon(int playerInRoom, int maxPlayers)
    {
        // The full state depends on the room totals, not on this seat, so every occupied seat
        // switches to the full icon once the room fills.
        if (playerInRoom.Equals(maxPlayers))
        {
            unavailableIcon.SetActive(false);
            availableIcon.SetActive(false);
            fullIcon.SetActive(true);
            return;
        }

        fullIcon.SetActive(false);
        unavailableIcon.SetActive(false);
        availableIcon.SetActive(true);
    }

    public void ResetIcons()
    {
        unavailableIcon.SetActive(true);
        availableIcon.SetActive(false);
        fullIcon.SetActive(false);
    }
}
