// Stand-in for UnityEngine's Debug and Gizmos (nothing is drawn): logs go to stderr only when UNITY_LOG is set.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Environment variable that turns logging on (any non-empty value).</summary>
        public const string LogVariable = "UNITY_LOG";

        public static void Log(object message)
        {
            Write("Log", message);
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true)
        {
        }

        private static void Write(string kind, object message)
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable(LogVariable)))
            {
                Console.Error.WriteLine("[" + kind + "] " + (message == null ? "Null" : message.ToString()));
            }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
