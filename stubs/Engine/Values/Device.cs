// Stand-in for UnityEngine.Screen, SystemInfo, Handheld, QualitySettings and GL: plain device values from settings.
// Settings (environment variables):
//   ENGINE_SCREEN_WIDTH / ENGINE_SCREEN_HEIGHT  Screen.width / height in pixels; default 1920 x 1080
//   ENGINE_OS                                   SystemInfo.operatingSystem; default "Android OS 10 / API-29"
//   ENGINE_DEVICE_MODEL                         SystemInfo.deviceModel; default "Stand-in Phone"
//   ENGINE_DEVICE_ID                            SystemInfo.deviceUniqueIdentifier; default a hex id derived
//                                               from the machine name (the same on every run)
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        static int IntSetting(string name, int fallback)
        {
            int v;
            return int.TryParse(Environment.GetEnvironmentVariable(name), out v) ? v : fallback;
        }

        public static int width { get { return IntSetting("ENGINE_SCREEN_WIDTH", 1920); } }
        public static int height { get { return IntSetting("ENGINE_SCREEN_HEIGHT", 1080); } }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return Application.Setting("ENGINE_OS", "Android OS 10 / API-29"); } }
        public static string deviceModel { get { return Application.Setting("ENGINE_DEVICE_MODEL", "Stand-in Phone"); } }

        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = Environment.GetEnvironmentVariable("ENGINE_DEVICE_ID");
                if (!string.IsNullOrEmpty(id)) return id;
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class Handheld
    {
        // How many times the code asked the phone to vibrate.
        public static int VibrateCount { get; private set; }

        public static void Vibrate() { VibrateCount++; }

        internal static void ResetState() { VibrateCount = 0; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class GL
    {
        // Nothing is drawn by the stand-in, so clearing the target has nothing to do.
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }
}
