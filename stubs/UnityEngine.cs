// Stand-in for the Unity engine (not rebuilt here): only the UnityEngine.Debug members this
// project calls, writing to the console, and a type for `using UnityEngine.Assertions;`.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception);
        }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
