// Stand-in for the Unity engine's Debug (log lines on standard error; Break does nothing); not Unity's code.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write("", message);
        }

        public static void Log(object message, Object context)
        {
            Write("", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        // Pauses the editor in Unity; a player goes on.
        public static void Break()
        {
        }

        private static void Write(string prefix, object message)
        {
            Console.Error.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }
    }
}
