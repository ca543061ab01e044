// Stand-in for UnityEngine.Application: a desktop player whose data folder comes from BELTERIO_DATA_PATH.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, LogType type) => logMessageReceived?.Invoke(condition, "", type);

        static string dataPath;
        public static string persistentDataPath
        {
            get
            {
                var p = dataPath ?? Environment.GetEnvironmentVariable("BELTERIO_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "Belterio");
                Directory.CreateDirectory(p);
                return p;
            }
            set => dataPath = value;
        }

        /// <summary>
        /// Fixed to WindowsPlayer on any host, unlike Unity, which reports the platform it actually
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static bool isMobilePlatform => false;
        public static bool isPlaying => true;

        static Application() => Engine.onReset += () => { quitRequested = false; lastOpenedURL = null; };

        public static bool quitRequested;
        public static string lastOpenedURL;

        /// <summary>
        /// Only sets quitRequested and logs the call; unlike Unity's player, nothing exits.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Debug.Log("Application.OpenURL " + url);
        }
    }
}
