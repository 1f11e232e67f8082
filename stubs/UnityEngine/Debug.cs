// Stand-in for Unity's Debug (UnityEngine): logs are dropped, errors and script exceptions go to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { }
        public static void LogError(object message) => Console.Error.WriteLine(message);
        internal static void LogException(Exception exception) => Console.Error.WriteLine(exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
