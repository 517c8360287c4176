/*
 * Shows an off-screen arrow with the boat's score. Each frame, the left arrow shows if the head
 * point has left the camera's left edge, and the right arrow shows if the stern has left the right
 * edge. Init must run first to set the boat and stern.
 */
using System.Collections.Generic;
using UnityEngine;

public class SailingDistance : MonoBehaviour
{
    [SerializeField]
    private Transform head;

    [SerializeField]
    private List<Transform> sterns;

    [SerializeField]
    private SailingArrow _sailingArrow;

    private SailingBoat _sailingBoat;

    private Transform _stern;

    private Vector3 _viewport;

    public void Init(int index, int numberSlot, SailingBoat sailingBoat)
    {
        _sailingBoat = sailingBoat;
        // The stern is chosen by slot count, so 3 to 6 slots map to sterns 0 to 3.
        _stern = sterns[numberSlot-3];
        _viewport = SailingGame.Instance.GetMainCamera().WorldToViewportPoint(_stern.position);
        
        _sailingArrow.Init(_viewport.y, index);
    }

    private void Update()
    {
        _viewport = SailingGame.Instance.GetMainCamera().WorldToViewportPoint(head.position);
        
        if (_viewport.x <= 0)
        {
            _sailingArrow.ShowLeft(_sailingBoat.GetScore().ToString());
        }
        else
        {
            _sailingArrow.HileLeft();
        }
        
        _viewport = SailingGame.Instance.GetMainCamera().WorldToViewportPoint(_stern.position);
        if (_viewport.x >= 1)
        {
            _sailingArrow.ShowRight(_sailingBoat.GetScore().ToString());
        }
        else
        {
            _sailingArrow.HileRight();
        }
    }
}
