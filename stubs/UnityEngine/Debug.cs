// Stand-in for Unity's UnityEngine.Debug (engine not available here): messages go to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {

        static void Write(string kind, object message)
        {
            string text = message is Object o && Object.IsNull(o) && !ReferenceEquals(o, null) ? "null" : message?.ToString() ?? "Null";
            Console.Error.WriteLine(kind == null ? text : kind + ": " + text);
        }

        public static void Log(object message) => Write(null, message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);
        public static void LogException(Exception exception) => Write("Exception", exception);
        public static void LogException(Exception exception, Object context) => Write("Exception", exception);

    }
}
