/*
 * Seat object that gives its sitting point only while free, and shows or hides an invite button
 * whose click handler only writes a log line.
 */
using UnityEngine;
using UnityEngine.UI;

public class SailingChair : MonoBehaviour
{
    [SerializeField]
    private GameObject model;
    
    [SerializeField]
    private Button btnInvite;
    
    [SerializeField]
    private Transform sittingPos;

    public Transform SittingPos => sittingPos;
    
    public bool IsAvailable { get; set; } = true;
    
    public string PlayerName { get; set; }

    private void Start()
    {
        btnInvite.onClick.AddListener(OnClickInvite);
    }

    private void OnClickInvite()
    {
        Debug.LogError("invite");
    }

    public void ShowIconInvite()
    {
        btnInvite.gameObject.SetActive(true);
    }
    
    public void HideIconInvite()
    {
        btnInvite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns null once IsAvailable is false, so callers must check the result before placing a
    /// player.
    /// </summary>
    public Transform GetSittingPosAvailable()
    {
        if (IsAvailable)
            return sittingPos;
        return null;
    }
}
