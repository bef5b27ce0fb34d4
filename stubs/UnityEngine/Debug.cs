// Stand-in for UnityEngine.Debug: prints to the console and raises Engine.log; a release build (isDebugBuild false).
namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Engine.Write(Text(message)); }

        public static void LogWarning(object message) { Engine.Write("Warning: " + Text(message)); }

        public static void LogError(object message) { Engine.Write("Error: " + Text(message)); }

        // Printed like Unity's console: the exception and the game's part of its stack (the stand-in's reflection call frames left out).
        public static void LogException(System.Exception exception)
        {
            var lines = new System.Collections.Generic.List<string>();
            foreach (var line in exception.ToString().Split('\n'))
                if (!line.Contains("System.Reflection.") && !line.Contains("InvokeStub_") && !line.Contains("UnityEngine.Engine."))
                    lines.Add(line.TrimEnd('\r'));
            Engine.Write("Exception: " + string.Join("\n", lines));
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
