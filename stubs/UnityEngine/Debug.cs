// Stand-in for Unity's Debug (UnityEngine), written for this project: not Unity's code.
using System;

namespace UnityEngine
{
    // Each message is one line on standard output.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        }
    }
}
