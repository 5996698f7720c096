// Stand-in for UnityEngine.Debug: log lines go to stderr ("[Warning] "/"[Error] "/"[Exception] " before the
// non-plain ones).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(prefix + text);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("[Warning] ", message); }
        public static void LogError(object message) { Write("[Error] ", message); }
        public static void LogException(Exception exception) { Write("[Exception] ", exception); }
    }
}
