/*
 * Blocks pasting into a TMP input field. A change made while Ctrl is held and V is held or just
 * released is reverted to the last accepted text. Any other change becomes the new accepted text.
 */
using TMPro;
using UnityEngine;

public class NoCopyPaste : MonoBehaviour
{
    [SerializeField] public TMP_InputField mainInputField;

    string inputValue;

    public void Start()
    {
        inputValue = mainInputField.text;

        mainInputField.onValueChanged.AddListener(OnInputValueChanged);
    }

    public void OnInputValueChanged(string newValue)
    {
        if ((Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) && (Input.GetKey(KeyCode.V) || Input.GetKeyUp(KeyCode.V)))
        {
            Debug.LogError("Not allowed");

            // The listener is removed during the revert, because setting text would otherwise call
            // this check again.
            mainInputField.onValueChanged.RemoveListener(OnInputValueChanged);
            mainInputField.text = inputValue;
            mainInputField.onValueChanged.AddListener(OnInputValueChanged);
        }
        else
        {
            inputValue = mainInputField.text;
        }
    }

}
