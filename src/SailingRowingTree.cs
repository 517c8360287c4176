/*
 * Hides its object when Start runs, and Show switches it back on.
 */
using UnityEngine;

public class SailingRowingTree : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
}
