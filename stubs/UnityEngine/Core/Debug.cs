// Stand-in for Unity's UnityEngine.Debug (engine not available here); thread-safe, routed through Engine.LogHandler.
using System;
using UnityEngine.Host;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        private static readonly object _lock = new object();

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (_lock)
            {
                Action<LogType, string> handler = Engine.LogHandler;
                if (handler != null)
                {
                    handler(type, text);
                }
                else
                {
                    // Without a handler, lines go to standard error with the log type as a prefix,
                    // while Unity writes them to its console and log file.
                    Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text);
                }
            }
        }
    }
}
