// Stand-in for UnityEngine.Debug (Unity engine, not rebuilt): messages go to standard error, so the
// host's standard output keeps only what the player sees.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Set by the host or a test: false hides plain Log lines.</summary>
        public static bool showLogs = false;

        public static int errorCount { get; internal set; }

        public static void Log(object message)
        {
            if (showLogs)
            {
                Console.Error.WriteLine(message);
            }
        }

        public static void LogWarning(object message)
        {
            if (showLogs)
            {
                Console.Error.WriteLine("Warning: " + message);
            }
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
