/*
 * Holds a notice text with confirm and cancel buttons, and has no behavior.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RoomNotify : MonoBehaviour
{
    [SerializeField] private TMP_Text txtNotify;
    [SerializeField] private Button btnConfirm;
    [SerializeField] private Button btnCancel;
}
