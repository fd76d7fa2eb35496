// Stand-in for Unity's UnityEngine.Debug: a plain replacement so the game's scripts run on this machine; not Unity.
using System;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Console logging, one line a call; lines are drawn nowhere.
    /// </summary>
    public static class Debug
    {
        /// <summary>How many stack lines an exception from a script prints.</summary>
        private const int StackLines = 4;

        public static void Log(object message)
        {
            Console.Out.WriteLine(Text(message));
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + Text(message));
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        /// <summary>Prints an exception thrown by a script as "Exception: ..." and its first stack lines.</summary>
        internal static void PrintException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.Out.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            string[] lines = (e.StackTrace ?? "").Split('\n');
            int shown = 0;
            foreach (string line in lines)
            {
                string trimmed = line.Trim();
                if (trimmed.Length == 0 || trimmed.Contains("System.Reflection") || trimmed.Contains("InvokeStub_") || trimmed.Contains("System.RuntimeMethodHandle"))
                {
                    continue;
                }
                Console.Out.WriteLine("  " + trimmed);
                if (++shown == StackLines)
                {
                    break;
                }
            }
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
