/*
 * Each time the popup is enabled, it counts elapsed time up to the timeout and updates a
 * close-countdown label every frame. It then deactivates its own GameObject.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class AutoClosePopup : MonoBehaviour
{
    [SerializeField] private float timeout = 5.0f;
    [SerializeField] private TMP_Text text;

    private void OnEnable()
    {
        StartCoroutine(AutomaticallyClosePopup());
    }

    private IEnumerator AutomaticallyClosePopup()
    {
        var normalizedTime = 0.0f;
        while (normalizedTime <= timeout)
        {
            normalizedTime += Time.deltaTime;
            // Shows the rounded remaining seconds. For example, 1.6 seconds into a 5-second
            // timeout gives 3.
            text.text = $"Đóng ({Mathf.Round(timeout - normalizedTime)}s)";
            yield return null;
        }
        
        gameObject.SetActive(false);
    }
}
