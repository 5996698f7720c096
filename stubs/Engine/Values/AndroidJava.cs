// Stand-in for the engine's Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaException).
// There is no Java VM: the few Java classes and members the code reaches are answered here, from settings,
// and any other class or member fails the way a missing one does on a phone (AndroidJavaException).
//
// What the code reaches:
//   com.unity3d.player.UnityPlayer      static field currentActivity -> the activity
//   the activity                        getSystemService("wifi") -> the Wi-Fi manager; onHideSplash() (recorded:
//                                       AndroidJavaObject.SplashHidden)
//   android.net.wifi.WifiManager        getConnectionInfo() -> the connection info
//   android.net.wifi.WifiInfo           getSSID() -> "\"<ssid>\"" (quoted as Android does), or "<unknown ssid>"
//                                       without Wi-Fi; getRssi() -> dBm, -127 without Wi-Fi
//   com.valdemex.Splash.CustomSplash    static field mInstance -> the splash; its GetSubnetMaskInt() -> the Wi-Fi
//                                       subnet mask as dotted text, "" without Wi-Fi
//
// Settings (environment variables):
//   ENGINE_WIFI_ENABLED   "false"/"0" = Wi-Fi off; default on
//   ENGINE_WIFI_SSID      network name; default StandInWiFi
//   ENGINE_WIFI_RSSI      signal in dBm; default -50
//   ENGINE_WIFI_NETMASK   subnet mask; default 255.0.0.0, so with the host's loopback address the discovery
//                         broadcast stays on 127.0.0.0/8
using System;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        const string kActivity = "com.unity3d.player.UnityPlayerActivity";
        const string kWifiManager = "android.net.wifi.WifiManager";
        const string kWifiInfo = "android.net.wifi.WifiInfo";
        const string kCustomSplash = "com.valdemex.Splash.CustomSplash";

        // True once the activity was asked to hide its splash (onHideSplash).
        public static bool SplashHidden { get; private set; }

        internal static void ResetState() { SplashHidden = false; }

        readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        static bool WifiEnabled { get { return Application.FlagSetting("ENGINE_WIFI_ENABLED", true); } }

        // No Java references are held, so there is nothing to release.
        public void Dispose() { }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

        public T GetStatic<T>(string fieldName) { return (T)Static(fieldName); }

        object Static(string fieldName)
        {
            if (m_ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return new AndroidJavaObject(kActivity);
            if (m_ClassName == kCustomSplash && fieldName == "mInstance") return new AndroidJavaObject(kCustomSplash);
            throw NoSuch("static field", fieldName);
        }

        object Invoke(string methodName, object[] args)
        {
            switch (m_ClassName + "." + methodName)
            {
                case kActivity + ".getSystemService":
                    if (args.Length == 1 && (string)args[0] == "wifi") return new AndroidJavaObject(kWifiManager);
                    return null;
                case kActivity + ".onHideSplash":
                    SplashHidden = true;
                    return null;
                case kWifiManager + ".getConnectionInfo":
                    return new AndroidJavaObject(kWifiInfo);
                case kWifiInfo + ".getSSID":
                    return WifiEnabled ? "\"" + Application.Setting("ENGINE_WIFI_SSID", "StandInWiFi") + "\"" : "<unknown ssid>";
                case kWifiInfo + ".getRssi":
                    return WifiEnabled ? int.Parse(Application.Setting("ENGINE_WIFI_RSSI", "-50")) : -127;
                case kCustomSplash + ".GetSubnetMaskInt":
                    return WifiEnabled ? Application.Setting("ENGINE_WIFI_NETMASK", "255.0.0.0") : "";
            }
            throw NoSuch("method", methodName);
        }

        AndroidJavaException NoSuch(string kind, string name)
        {
            return new AndroidJavaException("java.lang.NoSuchMethodError: no " + kind + " with name='" + name + "' in class L" + m_ClassName.Replace('.', '/') + ";");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
