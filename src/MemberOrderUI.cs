/*
 * Displays a team member's name in a TMP label, and shows "..." instead when the assigned name is
 * null or empty.
 */
using TMPro;
using UnityEngine;

public class MemberOrderUI : MonoBehaviour
{
    [SerializeField] private TMP_Text MemberNameText;

    public string MemberName
    {
        get => MemberNameText.text;
        set
        {
            var valueString = value?.ToString();
            if (string.IsNullOrEmpty(valueString)) valueString = "...";
            MemberNameText.text = valueString;
        }
    }
}
