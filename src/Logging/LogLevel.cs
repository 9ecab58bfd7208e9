namespace Utils.Logging
{
    /// <summary>
    /// Severity of a line of the application event log; Off is never written.
    /// </summary>
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
        Off
    }
}
