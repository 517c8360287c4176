/*
 * On Awake, reads config.txt from the working directory if it exists and overwrites endpoint
 * values in Constants line by line, then logs the two base addresses.
 */
using UnityEngine;
using DraneTia;
using System.IO;

public class GetConfig : MonoBehaviour
{
    const string BUILD_NOTE = @"1. Đua thuyền version 1.1.5
2. Fix bugs da resolved phan dua thuyen cho den ngay 1/12/22.
3. Fix bugs da resolved phan tao phong
";

    void Awake()
    {
        var configPath = Directory.GetCurrentDirectory() + "/config.txt";
        if(File.Exists(configPath))
        {
            string[] lines = File.ReadAllLines(configPath);
            // The first two lines are read without a length check, so the file must hold at least
            // two lines.
            Constants.URL_BASE = lines[0];
            Constants.REALTIME_SOCKET_BASE = lines[1];
            if (lines.Length > 2) Constants.CONNECTION_CHECK_URL = lines[2];
            // A fourth line sets both logger hosts to the same value.
            if (lines.Length > 3) Constants.HOST_TESTING_LOGGER = Constants.HOST_PRO_LOGGER = lines[3];
            Debug.LogError("URL_BASE: " + Constants.URL_BASE);
            Debug.LogError("SOCKET_BASE: " + Constants.REALTIME_SOCKET_BASE);
        }
    }
}
