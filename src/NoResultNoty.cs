/*
 * Shows a given message in one TextMeshPro text field.
 */
using TMPro;
using UnityEngine;

public class NoResultNoty : MonoBehaviour
{
    [SerializeField] TMP_Text content;

    public void SetContent(string value)
    {
        content.text = value;
    }
}
