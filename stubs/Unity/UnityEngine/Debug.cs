// Stand-in for UnityEngine.Debug: writes log lines to standard output and raises Application.logMessageReceived.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message, Object context = null) => Write(message, LogType.Log, "");
        public static void LogWarning(object message) => Write(message, LogType.Warning, "Warning: ");
        public static void LogError(object message) => Write(message, LogType.Error, "Error: ");
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogException(System.Exception exception) => Write(exception, LogType.Exception, "Exception: ");
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default) { }

        static void Write(object message, LogType type, string prefix)
        {
            var text = message?.ToString() ?? "Null";
            System.Console.WriteLine(prefix + text);
            // logMessageReceived always gets an empty stack trace here, where Unity usually passes
            // one.
            Application.RaiseLog(text, type);
        }
    }
}
