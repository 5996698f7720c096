// Stand-in for UnityEngine.Application: paths, platform, language, network reachability, version, OpenURL (recorded), Quit (a flag).
// Settings (environment variables):
//   ENGINE_PERSISTENT_DATA_PATH  persistentDataPath (created if missing); default <system temp>/engine-persistent-data
//   ENGINE_DATA_PATH             dataPath; default the folder of the built assemblies (where Resources/ is)
//   ENGINE_PLATFORM              a RuntimePlatform name; default Android
//   ENGINE_SYSTEM_LANGUAGE       a SystemLanguage name; default English
//   ENGINE_WIFI_ENABLED          "false"/"0" = no Wi-Fi: internetReachability is NotReachable; default true
//                                (ReachableViaLocalAreaNetwork). Also read by the Android bridge stand-in.
//   ENGINE_APP_VERSION           version; default 1.0
//   ENGINE_APP_IDENTIFIER        identifier (the package name); default com.Company.ProductName
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string Setting(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        internal static bool FlagSetting(string name, bool fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            if (string.IsNullOrEmpty(v)) return fallback;
            v = v.Trim().ToLowerInvariant();
            return !(v == "0" || v == "false" || v == "no" || v == "off");
        }

        public static string persistentDataPath
        {
            get
            {
                string p = Setting("ENGINE_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "engine-persistent-data"));
                Directory.CreateDirectory(p);
                return p.TrimEnd('/', '\\');
            }
        }

        public static string dataPath { get { return Setting("ENGINE_DATA_PATH", AppContext.BaseDirectory).TrimEnd('/', '\\'); } }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform p;
                return Enum.TryParse(Setting("ENGINE_PLATFORM", "Android"), true, out p) ? p : RuntimePlatform.Android;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage l;
                return Enum.TryParse(Setting("ENGINE_SYSTEM_LANGUAGE", "English"), true, out l) ? l : SystemLanguage.Unknown;
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return FlagSetting("ENGINE_WIFI_ENABLED", true) ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static string version { get { return Setting("ENGINE_APP_VERSION", "1.0"); } }
        public static string identifier { get { return Setting("ENGINE_APP_IDENTIFIER", "com.Company.ProductName"); } }

        public static int targetFrameRate { get; set; } = -1;

        // Every URL the code asked to open, in order (nothing is opened).
        public static readonly List<string> OpenedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        // Set by Quit(); the player program watches it and stops.
        public static bool HasQuit { get; private set; }

        public static void Quit() { HasQuit = true; }

        // Clears the quit flag and opened URLs (used when the engine is reset between tests).
        internal static void ResetState()
        {
            HasQuit = false;
            OpenedURLs.Clear();
            targetFrameRate = -1;
        }
    }
}
