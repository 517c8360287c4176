/*
 * Drives a two-field login form. It focuses the user-name field on start and moves focus between
 * the two fields on Tab. The submit button is enabled only while both fields have text, and Enter
 * submits the form.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FormTabInputField : MonoBehaviour
{
    [SerializeField] InputField inputFieldUserName;
    [SerializeField] TMP_InputField inputFieldPass;
    [SerializeField] Button SubmitButton;

    /// <summary>
    /// Counts Tab presses; only whether the count is even or odd is used.
    /// </summary>
    int InputSelected;

    private void Start()
    {
        inputFieldUserName.Select();
        inputFieldUserName.ActivateInputField();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab) && Input.GetKeyDown(KeyCode.LeftShift))
        {
            InputSelected++;
            SelectInputField();
        }
        else if (Input.GetKeyDown(KeyCode.Tab))
        {
            InputSelected++;
            SelectInputField();
        }
        UpdateButtonInteraction();
    }
    void SelectInputField()
    {
        // An even count selects the user-name field and an odd count selects the password field,
        // so one press selects the password and a second returns to the user name.
        if (InputSelected % 2 == 0)
        {
            inputFieldUserName.Select();
            return;
        }
        inputFieldPass.Select();
    }

    void UpdateButtonInteraction()
    {
        if (string.IsNullOrEmpty(inputFieldPass.text) || string.IsNullOrEmpty(inputFieldUserName.text))
        {
            SubmitButton.interactable = false;
            return;
        }
        SubmitButton.interactable = true;

        // Enter is checked only after the empty-field test passes, so a half-filled form never
        // fires the click.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            SubmitButton.Select();
            SubmitButton.onClick.Invoke();
        }
    }

    public void ClearInputField()
    {
        inputFieldPass.text = string.Empty;
        inputFieldUserName.text = string.Empty;
    }
}
