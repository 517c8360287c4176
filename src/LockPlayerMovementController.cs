/*
 * Counts open popups and locks the local player's third-person movement while the count is above
 * zero. Each Add must be paired with one Minus.
 */
using UnityEngine;

public class LockPlayerMovementController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the instance that awoke most recently is the one callers reach.
    /// </summary>
    public static LockPlayerMovementController Instance;

    private int _numberUiActive = 0;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Call when pop up appear
    /// To lock player movement
    /// </summary>
    public void AddNumberPopupActive()
    {
        _numberUiActive++;
        Config.Instance.MyPlayer.VThirdPersonController.lockMovement = _numberUiActive > 0;
    }

    /// <summary>
    /// Call when pop up disappear
    /// To unlock player movement
    /// </summary>
    public void MinusNumberPopupActive()
    {
        // An unpaired Minus drives the count negative, and movement then stays unlocked until
        // enough Adds lift it above zero. For example, from -1 one Add gives 0, which is still
        // unlocked.
        _numberUiActive--;
        Config.Instance.MyPlayer.VThirdPersonController.lockMovement = _numberUiActive > 0;
    }

}
