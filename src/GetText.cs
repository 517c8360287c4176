/*
 * At start, reads every line of test.txt from the streaming assets folder and adds one copy of the
 * template object per line under the content window.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GetText : MonoBehaviour
{
    public Transform contenWindow;
    public GameObject recallGameObject;
    void Start()
    {
        string[] fileLines = File.ReadAllLines(Application.streamingAssetsPath + "/test.txt");
        foreach (string lines in fileLines)
        {
           
            // The line is written into the template's own Text before cloning, so each clone
            // carries its line and the template keeps the last one.
            recallGameObject.GetComponent<Text>().text = lines;
            Instantiate(recallGameObject, contenWindow);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
