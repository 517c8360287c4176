/*
 * At Start, sets the localized text for key on a Text or TMP_Text on the same object, and keeps
 * the existing text when the lookup returns null or empty.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TextLocalize : MonoBehaviour
{

    [SerializeField]
    private string key;
    void Start()
    {
        Text txt = GetComponent<Text>();
        TMP_Text textPro = GetComponent<TMP_Text>();
        string text = Config.Instance.GetLocalizeText(key);

        if (string.IsNullOrEmpty(text)) return;
        if (txt)
        {
            txt.text = text;
        }
        if (textPro)
        {
            textPro.text = text;
        }


    }
}
