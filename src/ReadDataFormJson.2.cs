/*
 * Loads level configuration at start from a JSON text asset under Resources and turns each level's
 * rows into a Questions list keyed by level index. It then copies the current level's question,
 * pass and reward counts into static fields that other scripts read. Start clears a PlayerPrefs
 * key before ReadData runs. ReadData must run before GetQuestionsByLevel, and before
 * setUserLevelInfo, because it also builds the serializer settings used there. User level results
 * are kept in memory and rewritten whole as a JSON file under the persistent data path. The
 * remaining helpers normalise paths and extensions for Resources and file-system reads and writes.
 */
using Cysharp.Threading.Tasks;
using DraneTia;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using static PlayfabController;
using Formatting = Newtonsoft.Json.Formatting;

public class ReadDataFormJson : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other components can reach the loader; a later instance overwrites an
    /// earlier one.
    /// </summary>
    public static ReadDataFormJson Instance;
    public List<ConfigLevel> ConfigLevels { get; set; }
    /// <summary>
    /// Maps a level index, in the order levels appear in the config file, to that level's
    /// questions.
    /// </summary>
    public Dictionary<int, List<Questions>> dicQuestionLevel;
    public List<GameDMLevel> userLevelInfoList;
    const string FILE_EXTENSION = ".json";
    const string DATABASE_LEVELCONFIG = "JsonDataGame/levelconfig.json";
    const string DATABASE_LEVELINFO = "JsonDataGame/userLevelInfo.json";
    /// <summary>
    /// These three are filled at the end of ReadData from the config entry of the current game
    /// level and are read elsewhere as that level's question count, pass threshold and reward.
    /// </summary>
    public static int numberQuestion;
    public static int passQuestion;
    public static int rewardQuestion;
    JsonSerializerSettings setting;
    //Awake is called when the script instance is being loaded.
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        userLevelInfoList = new List<GameDMLevel>();
        // Removes the stored preference for this key on every start, before the data load.
        PlayerPrefs.DeleteKey(ConstTyping.KeyPref);
        ReadData();
    }
    void ReadData()
    {
        try
        {
            // Load the Json
            ConfigLevels = new List<ConfigLevel>();
            dicQuestionLevel = new Dictionary<int, List<Questions>>();
            dicQuestionLevel.Clear();

            setting = new JsonSerializerSettings();
            // Indented output with reference loops ignored; setUserLevelInfo reuses these settings
            // when it writes the user file.
            setting.Formatting = Newtonsoft.Json.Formatting.Indented;
            setting.ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore;
            print("Current Path" + Directory.GetCurrentDirectory());
            // The path keeps its .json extension here because ReturnFileResource strips it:
            // JsonDataGame/levelconfig.json becomes JsonDataGame/levelconfig for Resources.Load.
            var json = ReturnDatabase<List<ConfigLevel>>(DATABASE_LEVELCONFIG);

            string documentContents = JsonConvert.SerializeObject(json, setting);
            if (userLevelInfoList == null)
            {
                userLevelInfoList = new List<GameDMLevel>();
            }

            foreach (var item in json)
            {
                ConfigLevels.Add(item);
            }
            string text, meanVi, pathImage;

            for (int i = 0; i < ConfigLevels.Count; i++)
            {
                var questionss = new List<Questions>();
                // Each question row is read by position: text at 0, a number stored as text at 1
                // that int.Parse converts, and an image path at 2. A row that fails to parse sends
                // the whole load to the catch below.
                for (int j = 0; j < ConfigLevels[i].Questions.GetLength(0); j++)
                {
                    text = ConfigLevels[i].Questions[j][0].ToString();
                    meanVi = ConfigLevels[i].Questions[j][1].ToString();
                    pathImage = ConfigLevels[i].Questions[j][2].ToString();
                    questionss.Add(new Questions(text, int.Parse(meanVi), pathImage));
                }
                // The key is the list position i, so level 0 is the first config entry.
                dicQuestionLevel.Add(i, questionss);

            }
        }
        catch (Exception e)
        {
            // Errors are only logged, and execution still continues to the counts and the
            // current-level lookups below.
            Debug.LogError(string.Format("Read Data Form Json Fails \n Message: {0}", e.ToString()));
        }
        Debug.Log("Number of Level in json " + dicQuestionLevel.Count);
        Debug.Log("Number of Conf in json " + ConfigLevels.Count);
        // GameController's current level is used as an index into ConfigLevels, so it must be
        // below the loaded count.
        passQuestion = ConfigLevels[GameController.GetLevelGame()].Pass_number;
        numberQuestion = ConfigLevels[GameController.GetLevelGame()].Question_number;
        rewardQuestion = ConfigLevels[GameController.GetLevelGame()].Rewards;
    }
    public List<Questions> GetQuestionsByLevel(int level)
    {
        // The dictionary indexer throws for a level that was not loaded rather than returning
        // null.
        return dicQuestionLevel[level];
    }
    public Dictionary<int, List<Questions>> GetDicQuestions()
    {
        // Loads lazily if this is called before Start has run ReadData.
        if (dicQuestionLevel == null)
            ReadData();
        return dicQuestionLevel;
    }
    public GameDMLevel getUserLevelInfo(int index)
    {
        // Returns null for any index at or past the end instead of throwing.
        if (userLevelInfoList.Count <= index) return null;
        return userLevelInfoList[index];
    }
    public void setUserLevelInfo(int index, GameDMLevel newInfo)
    {
        Debug.Log("set c");
        // An index past the end appends rather than inserting at that index: with 2 entries, index
        // 5 stores the value at position 2.
        if (userLevelInfoList.Count <= index)
        {
            userLevelInfoList.Add(newInfo);
            Debug.Log("level index null:" + userLevelInfoList.Count);
        }

        else
        {
            // Removing and reinserting at the same index replaces the entry while keeping the
            // others in their positions.
            userLevelInfoList.RemoveAt(index);
            userLevelInfoList.Insert(index, newInfo);
        }
        // The whole list is written each time, overwriting userLevelInfo.json in the persistent
        // data path.
        var content = JsonConvert.SerializeObject(userLevelInfoList, setting);
        Debug.Log("a:" + content);
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "userLevelInfo.json"), content);
    }

    public List<ConfigLevel> GetConfigLevel()
    {
        return ConfigLevels;
    }
    string RemoveFileExtension(string path)
    {
        if (path.Length >= FILE_EXTENSION.Length)
        {
            // The comparison ignores case, so data.JSON becomes data; paths shorter than the
            // extension, or without it, come back unchanged.
            if (path.ToLower().Substring(path.Length - FILE_EXTENSION.Length, FILE_EXTENSION.Length) == FILE_EXTENSION.ToLower())
            {
                return path.Substring(0, path.Length - FILE_EXTENSION.Length);
            }
            else return path;

        }
        else return path;
    }
    string RemoveLeadingDirectorySeparator(string path)
    {
        // Only one leading separator of either kind is removed, so /Levels/a becomes Levels/a.
        if (char.Parse(path.Substring(0, 1)) == Path.DirectorySeparatorChar || char.Parse(path.Substring(0, 1)) == Path.AltDirectorySeparatorChar)
        {
            return path.Substring(1);
        }
        else return path;
    }
    /// <summary>
    /// Resources addresses assets without an extension, so the path is trimmed first. A missing
    /// asset yields an empty string, which callers treat as not found.
    /// </summary>
    string ReturnFileResource(string path)
    {
        path = RemoveFileExtension(path);
        path = RemoveLeadingDirectorySeparator(path);

        if (path == string.Empty)
        {
            Debug.LogError("ReturnFileResource -> path is empty.");
            return string.Empty;
        }

        var resourceFile = Resources.Load(path) as TextAsset;
        if (resourceFile != null)
        {
            return resourceFile.text;
        }
        return string.Empty;
    }
    string ReturnFileText(string path)
    {
        // File-system reads need the extension, unlike Resources, so it is added before the
        // separators are normalised.
        path = AddFileExtension(path);
        path = FormatPlatformPath(path);

        if (path == string.Empty)
        {
            Debug.LogError("ReturnFileText -> path is empty.");
            return string.Empty;
        }

        // A missing file and a read error are both logged and reported as an empty string, never
        // as an exception.
        if (!File.Exists(path))
        {
            Debug.LogError("ReturnFileText -> path does not exits.");
            return string.Empty;
        }

        try
        {
            return File.ReadAllText(path);
        }
        catch (Exception e)
        {
            Debug.LogError("ReturnFileText -> exception occurred during retrieval " + e.Message);
            return string.Empty;
        }
    }
    string AddFileExtension(string path)
    {
        if (path.Length >= FILE_EXTENSION.Length)
        {
            // data becomes data.json, while DATA.JSON is kept as is because the check ignores
            // case.
            if (path.ToLower().Substring(path.Length - FILE_EXTENSION.Length, FILE_EXTENSION.Length) == FILE_EXTENSION.ToLower())
            {
                return path;
            }
            else return path + FILE_EXTENSION;
        }
        else return path + FILE_EXTENSION;
    }
    string FormatPlatformPath(string path)
    {
        if (path == string.Empty)
        {
            Debug.LogError("FormatPlatformPath -> path is empty.");
            return string.Empty;
        }

        path = path.Replace(@"\", "/");
        string newPath = string.Empty;
        string[] splitPath = path.Split(char.Parse("/"));

        for (int i = 0; i < splitPath.Length; i++)
        {

            // A path with no separator is returned as its single segment without combining.
            if (splitPath.Length == 1)
            {
                newPath = splitPath[i];
                break;
            }

            newPath = Path.Combine(newPath, splitPath[i]);
        }
        return newPath;
    }
    void WriteToFile(string text, string path, bool formatPath = true)
    {
        if (path == string.Empty)
        {
            Debug.LogError("WriteToFile -> path is empty.");
            return;
        }

        if (formatPath)
        {
            path = FormatPlatformPath(path);
        }

        try
        {
            // The parent directory chain is created before writing, since FileStream does not
            // create directories.
            var dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            // FileMode.Create truncates an existing file, so the text replaces the old contents
            // entirely.
            using (FileStream fileStream = new FileStream(path, FileMode.Create))
            {
                using (StreamWriter writer = new StreamWriter(fileStream))
                {
                    writer.Write(text);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("WriteToFile -->  Save hit an exception of: " + e.Message);
            return;
        }
    }
    T ReturnDatabase<T>(string path)
    {
        string resultText = ReturnFileResource(path);
        // Empty text, from a missing asset, gives default(T), which is null for the list type
        // ReadData requests.
        if (resultText.Length > 0)
        {
            return JsonConvert.DeserializeObject<T>(resultText);
        }
        else
        {
            Debug.LogWarning("ReturnDatabase -> result text is empty.");
            return default(T);
        }
    }
}
