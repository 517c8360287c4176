/*
 * Base screen that sets Quest.Instance on Awake and hides the loading overlay.
 */
using UnityEngine;

public class Quest : MonoBehaviour
{
    public static Quest Instance;

    //--Messages--
    protected void Awake()
    {
        Instance = this;
        Singleton<LoadingManager>.Instance.Hide();
    }
}
