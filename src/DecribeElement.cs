/*
 * Shows one reward line; setting its text also makes it visible, so a line hidden by Disable comes
 * back on the next SetContent.
 */
using TMPro;
using UnityEngine;


public class DecribeElement : MonoBehaviour
{
    [SerializeField]
    private TMP_Text txtDescribe;

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void SetContent(string msg)
    {
        txtDescribe.text = msg;
        gameObject.SetActive(true);
    }
}
