/*
 * Reads the level configuration from the Resources text asset JsonDataGame/EduConfig and turns it
 * into question lists keyed 0, 1, 2 and onward in file order. Each call reloads and re-parses the
 * asset.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class ReadDataFormJson : MonoBehaviour
{
    /// <summary>
    /// Number of questions per round, read by GamePanelController.
    /// </summary>
    public static int numberQuestion = 10;
    public static ReadDataFormJson Instance;

    private void Awake()
    {
        Instance = this;
    }

    public Dictionary<int, List<Questions>> GetDicQuestions()
    {
        Dictionary<int, List<Questions>> value = new Dictionary<int, List<Questions>>();
        List<ConfigLevel> result = GetConfigLevel();
        int index = 0;
        foreach (ConfigLevel item in result)
        {
            List<Questions> tempQuestions = new List<Questions>();
            for (int i = 0; i < item.Questions.Length; i++)
            {
                // Json.NET boxes JSON integers held in object as long, so the time column needs
                // the long unboxing before narrowing to int.
                tempQuestions.Add(new Questions((string) item.Questions[i][0], (int) (long) item.Questions[i][1],
                    (string) item.Questions[i][2]));
            }

            value.Add(index, tempQuestions);
            index++;
        }

        return value;
    }

    public List<ConfigLevel> GetConfigLevel()
    {
        List<ConfigLevel> result = new List<ConfigLevel>();
        TextAsset configText = Resources.Load("JsonDataGame/EduConfig") as TextAsset;
        var tempResult = JsonConvert.DeserializeObject<List<ConfigLevel>>(configText.text);
        result = tempResult;
        return result;
    }
}
