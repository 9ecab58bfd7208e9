using System;
using System.Runtime.CompilerServices;

namespace Utils.Logging
{
    /// <summary>
    /// Entry point of the application event log: each call raises OnLog with its level and one
    /// text, and EventLogger decides by its level switches whether the line is written.
    /// </summary>
    public static class Logger
    {
        public static event Action<LogLevel, string> OnLog;

        /// <summary>
        /// The text names the member, the file when one is known, then the exception's type,
        /// message and stack trace.
        /// </summary>
        public static void Error(Exception ex, [CallerMemberName] string member = "", [CallerFilePath] string file = "")
        {
            string where = string.IsNullOrEmpty(file) ? member : $"{member} ({file})";
            Raise(LogLevel.Error, $"{where}: {ex.GetType().FullName}: {ex.Message}{Environment.NewLine}{ex.StackTrace}");
        }

        public static void Trace(string msg, [CallerMemberName] string member = "")
        {
            Raise(LogLevel.Trace, $"{member}: {msg}");
        }

        public static void Debug(string msg, [CallerMemberName] string member = "")
        {
            Raise(LogLevel.Debug, $"{member}: {msg}");
        }

        private static void Raise(LogLevel level, string text)
        {
            OnLog?.Invoke(level, text);
        }
    }
}
