// Stand-in for UnityEngine.Application and Debug: persistentDataPath is $GAME_DATA_DIR (else a
// folder under the user's home); Debug prints each message and raises logMessageReceived.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Always false in this stub; Unity gives true when the game runs inside the Editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "SpaceTactics");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Unity's Quit shuts the running player down and does nothing in the Editor; here it only
        /// raises a flag.
        /// </summary>
        public static void Quit() { Engine.quitRequested = true; }

        internal static void Log(string message, string stackTrace, LogType type)
        {
            Console.WriteLine("[" + type.ToString().ToLowerInvariant() + "] " + message + (type == LogType.Exception ? "\n" + stackTrace : ""));
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
        internal static void ResetLog() { logMessageReceived = null; }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(message == null ? "Null" : message.ToString(), "", LogType.Log); }
        public static void LogWarning(object message) { Application.Log(message == null ? "Null" : message.ToString(), "", LogType.Warning); }
        public static void LogError(object message) { Application.Log(message == null ? "Null" : message.ToString(), Environment.StackTrace, LogType.Error); }
        public static void LogException(Exception exception) { Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception); }
    }
}
