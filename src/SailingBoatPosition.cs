/*
 * Plain state for one boat seat: free flag, captain flag and occupant name.
 */
using UnityEngine;

public class SailingBoatPosition : MonoBehaviour
{
    public bool IsAvailable { get; set; } = true;
    public bool IsCaptain { get; set; }
    public string PlayerName { get; set; }
    
}
