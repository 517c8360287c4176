using System;
using System.Text;
using TMPro;
using UnityEngine;

public class GetInputVietnamese : MonoBehaviour
{
    public TMP_InputField inputVN;
    private String UnicodeString;
    private UnicodeEncoding unicode = new UnicodeEncoding();

    // Start is called before the first frame update
    void Start()
    {
        UnicodeString = inputVN.text;
    }

    // Update is called once per frame
    void Update()
    {
        unicode.GetBytes(UnicodeString);
    }
}
