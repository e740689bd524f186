// Stand-in for UnityEngine.Debug (Unity engine, not rebuilt): errors and exceptions go to standard
// error, so the host's standard output keeps only what the player sees; plain logs and warnings are
// dropped.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static int errorCount { get; internal set; }

        public static void Log(object message)
        {
        }

        public static void LogWarning(object message)
        {
        }

        public static void LogError(object message)
        {
            errorCount++;
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            errorCount++;
            Console.Error.WriteLine("Exception: " + exception);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }
}
