/*
 * Exposes, read-only, a balloon's arrow shoot point and its avatar image, both assigned in the
 * Inspector.
 */
using UnityEngine;

public class SubBalloon : MonoBehaviour
{
    [SerializeField] private Transform transShoot;
    [SerializeField] private UnityEngine.UI.Image balloonAvatar;

    public Transform ShootPos
    {
        get
        {
            return transShoot;
        }
    }
    
    public UnityEngine.UI.Image BalloonAvatar
    {
        get { return balloonAvatar; }
    }

}
