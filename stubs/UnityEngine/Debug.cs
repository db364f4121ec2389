// Stand-in for Unity's console (UnityEngine.Debug); Unity itself is not rebuilt here.
// Only the members that src/Mars/UJDebug.cs calls: Log and LogWarning write to standard output, LogError to standard error.
using System;

namespace UnityEngine {
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }
}
