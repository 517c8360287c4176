/*
 * Keeps spaces out of a TMP or legacy input field. Any value change made while Space is held is
 * undone by restoring the last accepted text, and a notice is shown. Otherwise the new text is
 * saved and the notice is hidden.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BlockCharacter : MonoBehaviour
{
    public TMP_InputField tmpInputField;
    public InputField inputField;
    public GameObject noti;

    private string tmp;

    private void OnDisable()
    {
        noti.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // This runs every frame, so removing before adding keeps a single BlockSpace listener on
        // each field instead of stacking one per frame.
        tmpInputField?.onValueChanged.RemoveListener(BlockSpace);
        inputField?.onValueChanged.RemoveListener(BlockSpace);
        tmpInputField?.onValueChanged.AddListener(BlockSpace);
        inputField?.onValueChanged.AddListener(BlockSpace);
    }

    private void BlockSpace(string newValue)
    {
        if (Input.GetKey(KeyCode.Space))
        {
            noti.SetActive(true);
            // Listeners are detached while the text is reset, because assigning text raises
            // onValueChanged and would re-enter BlockSpace.
            tmpInputField?.onValueChanged.RemoveListener(BlockSpace);
            inputField?.onValueChanged.RemoveListener(BlockSpace);
            Debug.Log("spaceeeeeeeeeee");

            if (tmpInputField)
            {
                tmpInputField.text = tmp;
            }

            if (inputField)
            {
                inputField.text = tmp;
            }
            tmpInputField?.onValueChanged.AddListener(BlockSpace);
            inputField?.onValueChanged.AddListener(BlockSpace);
            return;
        }

        if (tmpInputField)
        {
            tmp = tmpInputField.text;
        }

        if (inputField)
        {
            tmp = inputField.text;
        }
        
            noti.SetActive(false);
        
    }
}
