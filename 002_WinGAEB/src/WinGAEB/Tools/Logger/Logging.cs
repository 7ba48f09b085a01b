/*
 * Declares the log line formats and the log levels, numbered from Blather = 0 to Critical = 5.
 */
namespace WinGAEB.Tools
{
    public enum LogFormat
    {
        None,
        WithDateTime,
        WithDateTimeAndLogLevel,
        LogLevelOnly,
        Custom,
    }

    public enum LogLevel
    {
        Blather,
        debug,
        Info,
        Warning,
        Error,
        Critical,
    }
}
