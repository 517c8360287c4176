/*
 * Appends the text of the TMP label on this GameObject to a target input field, enlarged to double
 * size with rich-text tags, and leaves the caret at its end.
 */
using TMPro;
using UnityEngine;

public class FillTextInput : MonoBehaviour
{
    private TMP_Text textMeshPro;
    //lấy component textMeshPro on Button Item 


    [SerializeField] private TMP_InputField mText;


    void Awake()
    {
        textMeshPro = GetComponent<TMP_Text>();
    }

    void Start()
    {
    }

    public void getText()
    {
        mText.AddText("<size=200%>" + textMeshPro.text + "</size>");
    }
}

public static class TMP_InputFieldExtension
{
    public static void AddText(this TMP_InputField txt, string msg)
    {
        var text = txt.text + msg;
        // Both selection ends are set to the new length, collapsing the selection into a caret
        // after the appended text.
        var pos = text.Length;
        txt.text = text;
        txt.Select();
        txt.ActivateInputField();
        txt.selectionAnchorPosition = pos;
        txt.selectionFocusPosition = pos;
    }
}
