// Stand-in for Unity's Debug: logs go to standard output, errors and exceptions to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void Log(object message, Object context) { Console.WriteLine(message); }

        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }

        public static void LogWarning(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.Error.WriteLine(message); }

        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }
}
