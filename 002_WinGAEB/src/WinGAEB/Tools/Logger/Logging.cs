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
        Info,
        Warning,
        Error,
        Critical,
    }
}
