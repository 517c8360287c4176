// Stand-in for Unity's UnityEngine.Application, SystemInfo and NetworkReachability (engine not available here);
// the values come from the host settings in UnityEngine.Host.Engine.
using System;
using System.IO;
using UnityEngine.Host;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static string version => Engine.Version;
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability => Engine.Reachability;
        public static string dataPath => Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Engine.PersistentDataPath);
                return Engine.PersistentDataPath;
            }
        }

        // Opens nothing: the request is logged and kept for the host to read.
        public static void OpenURL(string url)
        {
            Engine.LastOpenedUrl = url;
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Engine.DeviceId;
    }
}
