/*
 * Keeps a list of unlocked gate names in a JSON file in the process's working directory.
 * ReadGateUnLockFileJson loads the file into a static list and also builds the indented serializer
 * settings. It must therefore run before WirteGateUnLockFileJson, which appends one name and
 * rewrites the whole file.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class ReadFileJson
{
    public static ReadFileJson Instance;
    public static string path = Path.Combine(Directory.GetCurrentDirectory(), "gateconfig.json");
    private static JsonSerializerSettings setting;

    public static List<string> gateUnLockNameList;

    public static void ReadGateUnLockFileJson()
    {
        if (gateUnLockNameList != null)
        {
            gateUnLockNameList.Clear();
        }
        setting = new JsonSerializerSettings()
        {
            Formatting = Formatting.Indented,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };
        gateUnLockNameList = File.Exists(path) ? JsonConvert.DeserializeObject<List<string>>(File.ReadAllText(path)) : null;
        // A file holding JSON null gives a null list, so it is replaced with an empty one.
        if (gateUnLockNameList == null)
        {
            gateUnLockNameList = new List<string>();
        }
    }
    public static List<string> GetGateUnLockNameList()
    {
        return gateUnLockNameList;
    }
    public static void WirteGateUnLockFileJson(string newInfo)
    {
        gateUnLockNameList.Add(newInfo);
        string json = JsonConvert.SerializeObject(gateUnLockNameList, setting);
        Debug.Log("a:" + json);
        File.WriteAllText(path, json);
    }
}
