/*
 * Loads JSON tables from Unity Resources in Awake: a per-character count table and the offline
 * typing data, both deserialized with Json.NET. Lookups on the character table return the stored
 * count for a character and 1 for anything not listed. The nested ReadDataJson offers the same
 * lookup over a table read from disk instead, summed across a whole word.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DraneTia;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
using UnityEngine;
public class ReadData : MonoBehaviour
{
    private const string FILE_EXTENSION = ".json";
    private const string DATABASE_NUMOFCHAR = "JsonDataGame/NumOfChar.json";
    private const string DATABASETYPINGOFFLINE = "JsonDataGame/datatyping.json";

    public List<NumOfChar> dataChar;
    private List<TypingData> _listDataBalloon = new List<TypingData>();

    #region Class read

    public class ReadDataJson
    {
        /// <summary>
        /// Static, so every ReadDataJson instance shares it; until one is constructed it is empty
        /// and every character counts as 1.
        /// </summary>
        private static List<NumOfChar> listOfChar = new List<NumOfChar>();
        private const string Path = "NumOfChar.json";

        public ReadDataJson()
        {
            // File.ReadAllText with a bare file name resolves against the process's current
            // working directory, not against Resources.
            listOfChar = JsonConvert.DeserializeObject<List<NumOfChar>>(File.ReadAllText(Path));
        }

        /// <summary>
        /// Get number chars of 1 word by charText
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public static int GetNumberOfWord(string word)
        {
            // Example: with a table mapping 'a' to 2 and nothing for 'b', "Ab" becomes "ab" and
            // counts 2 + 1 = 3.
            word = word.ToLower();
            int num = 0;
            foreach (var c in word)
            {
                num += getNumOfChar(c);
            }

            return num;
        }

        private static int getNumOfChar(char c)
        {
            foreach (NumOfChar NumOfChar in listOfChar)
            {
                if (NumOfChar.charText == c)
                {
                    return NumOfChar.numOfChar;
                }
            }

            return 1;
        }
    }

    #endregion

    public static ReadData Instance;

    private void Awake()
    {
        Instance = this;

        dataChar = ReturnDatabase<List<NumOfChar>>(DATABASE_NUMOFCHAR);
        _listDataBalloon = ReturnDatabase<List<TypingData>>(DATABASETYPINGOFFLINE);
    }

    // Use this for initialization
    void Start()
    {
    }

    public List<TypingData> DataBalloon() => _listDataBalloon;


    /// <summary>
    /// Get number chars of 1 char by charText
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public int GetNumOfChar(char c)
    {
        foreach (var NumOfChar in dataChar)
        {
            if (NumOfChar.charText == c)
            {
                return NumOfChar.numOfChar;
            }
        }

        return 1;
    }

    private T ReturnDatabase<T>(string path)
    {
        string resultText = ReturnFileResource(path);

        // An empty result, from a missing resource or an empty path, yields default(T), which is
        // null for the list types loaded in Awake.
        if (resultText.Length != 0)
        {
            return JsonConvert.DeserializeObject<T>(resultText);
        }
        else
        {
            Debug.LogWarning("ReturnDatabase -> result text is empty.");
            return default(T);
        }
    }

    private string ReturnFileResource(string path)
    {
        // Resources.Load expects paths relative to a Resources folder without the extension, so
        // "JsonDataGame/NumOfChar.json" becomes "JsonDataGame/NumOfChar".
        path = RemoveFileExtension(path);

        // Remove the leading slash if any.
        path = RemoveLeadingDirectorySeparator(path);

        // Only one leading directory separator character is removed before this check, so
        // "/Data/x" becomes "Data/x".
        if (path == string.Empty)
        {
            Debug.LogError("ReturnFileResource -> path is empty.");
            return string.Empty;
        }

        // Load the file
        TextAsset file = Resources.Load(path) as TextAsset;

	    // The result is null when nothing is found at the path or the asset is not a TextAsset,
	    // and that case becomes an empty string.
	    if (file != null)
            return file.text;
        else
            return string.Empty;
    }

    //確認是否有檔案格式後面的附檔名 ( .json )
    private string RemoveFileExtension(string path)
    {
        if (path.Length >= ReadData.FILE_EXTENSION.Length)
        {
            // The suffix match ignores case, so ".JSON" is removed too.
            if (path.ToLower().Substring(path.Length - ReadData.FILE_EXTENSION.Length, ReadData.FILE_EXTENSION.Length) == ReadData.FILE_EXTENSION.ToLower())
                return path.Substring(0, path.Length - ReadData.FILE_EXTENSION.Length);
            else
                return path;
        }

        return path;
    }

    //確認是否有檔案開頭斜線符號 ( / )
    private string RemoveLeadingDirectorySeparator(string path)
    {
        // Remove the leading slash if any.
        if (char.Parse(path.Substring(0, 1)) == Path.DirectorySeparatorChar || char.Parse(path.Substring(0, 1)) == Path.AltDirectorySeparatorChar)
            return path.Substring(1);

        return path;
    }
}
