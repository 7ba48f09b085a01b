using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace WinGAEB.Tools
{

    /// <summary>
    /// Abstract Base Class for a Logger.
    /// </summary>
    public abstract class LoggerBaseClass : ILogger
    {
        /// <summary>
        /// Dates are written with the day padded to two digits but the month unpadded, in 24-hour
        /// time.
        /// </summary>
        private static readonly string _logFormatNone = "{0} - {1}";
        private static readonly string _logFormatWithDateTime = "{0:dd/M/yyyy HH:mm:ss} {1} - {2}";
        private static readonly string _logFormatWithDateTimeAndLogLevel = "[{0}] {1:dd/M/yyyy HH:mm:ss} - {2} - {3}";
        private static readonly string _logFormatLogLevelOnly = "[{0}] {1} - {2}";


        private LogLevel _logLevel;
        private LogLevel _traceLogLevel;
        private LogFormat _logFormat;
        private string _customLogFormat;

        private CustomTraceListener _defaultListener;

        /// <summary>
        /// Initializes a new instance of the Logger class.
        /// </summary>
        /// <param name="enableTracing">if set to <c>true</c> [enable tracing].</param>
        public LoggerBaseClass(bool enableTracing)
        {
            // Both levels keep their enum default until Level or TraceLevel is set.
            _logFormat = LogFormat.WithDateTimeAndLogLevel;
            _customLogFormat = "";

            // Trace.Listeners and Trace.AutoFlush are process-wide, so this affects every Trace
            // call in the process, and each writer flushes after every write.
            if (enableTracing == true)
            {
                _defaultListener = new CustomTraceListener();
                Trace.Listeners.Add(_defaultListener);
                Trace.AutoFlush = true;
            }
        }

        /// <summary>
        /// When overridden in a derived class, writes the specified text line.
        /// </summary>
        /// <param name="line"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        abstract public void Write(string line);

        /// <summary>
        /// Converts a passed in string into a proper format string for the Logging with correct time and logging info.
        /// </summary>
        /// <param name="format">log format</param>
        /// <param name="customFormat">custom log format</param>
        /// <param name="logLevel">log level</param>
        /// <param name="header">the header info text of the message</param>
        /// <param name="message">the message text</param>
        /// <returns></returns>
        static public string LogString(
                    LogFormat format,
                    string customFormat,
                    LogLevel logLevel,
                    string header,
                    string message)
        {
            // Local time, not UTC.
            DateTime currentTime = DateTime.Now;

            string logString = "";
            // An upper-cased enum name, e.g. "INFO" for LogLevel.Info.
            string level = logLevel.ToString().ToUpper();

            switch (format)
            {
                case LogFormat.None:
                    logString = string.Format(_logFormatNone, header, message);
                    break;
                case LogFormat.WithDateTime:
                    logString = string.Format(_logFormatWithDateTime, currentTime, header, message);
                    break;
                case LogFormat.WithDateTimeAndLogLevel:
                    logString = string.Format(_logFormatWithDateTimeAndLogLevel, level, currentTime, header, message);
                    break;
                case LogFormat.LogLevelOnly:
                    logString = string.Format(_logFormatLogLevelOnly, level, header, message);
                    break;
                case LogFormat.Custom:
                    // A custom format containing "{1}" gets the header as {0} and the message as
                    // {1}. Otherwise only the message is passed as {0}, so the header is dropped.
                    // A null custom format throws here.
                    if (customFormat.Contains("{1}"))
                    {
                        logString = string.Format(customFormat, header, message);
                    }
                    else
                    {
                        logString = string.Format(customFormat, message);
                    }
                    break;
                // An unrecognised format yields an empty string, which Log still writes.
                default:
                    break;
            }

            return logString;
        }

        /// <summary>
        /// Log a string under the specified log level.
        /// The message will be traced if the log level is higher or equal than the trace level.
        /// The message will be logged if the log level is higher or equal than the log level.
        /// </summary>
        /// <param name="logLevel">Log Level</param>
        /// <param name="headerInfo">The header info text</param>
        /// <param name="message">the message text</param>
        public void Log(LogLevel logLevel, string headerInfo, string message)
        {
            // The line is formatted once and shared by the trace and the log output. The two level
            // filters are checked independently.
            string msg = LogString(_logFormat, _customLogFormat, logLevel, headerInfo, message);

            // trace message
            TraceMessage(logLevel, msg);

            // log message
            if (logLevel >= _logLevel)
                Write(msg);
        }

        /// <summary>
        /// Traces the message.
        /// </summary>
        /// <param name="level">Trace Level</param>
        /// <param name="message">The message.</param>
        public void TraceMessage(LogLevel level, string message)
        {
            // This does nothing when tracing was not enabled in the constructor.
            if (level < _traceLogLevel || _defaultListener == null)
                return;
            _defaultListener.Write(message);
        }

        /// <summary>
        /// Traces the message with the specified header info text.
        /// </summary>
        /// <param name="level">Trace Level</param>
        /// <param name="headerInfo">The header info text.</param>
        /// <param name="message">The message.</param>
        public void TraceMessage(LogLevel level, string headerInfo, string message)
        {
            if (level < _traceLogLevel || _defaultListener == null)
                return;
            _defaultListener.Write(LogString(_logFormat, _customLogFormat, level, headerInfo, message));
        }

        /// <summary>
        /// Logs the specified text under the log level Info.
        /// </summary>
        /// <param name="headerInfo">The header info text.</param>
        /// <param name="message">The message.</param>
        public void LogInfo(string headerInfo, string message)
        {
            Log(LogLevel.Info, headerInfo, message);
        }

        /// <summary>
        /// Sets the trace message handler for the log.
        /// </summary>
        /// <value>The trace message handler.</value>
        public object TraceMessageHandler
        {
            // Each set adds another handler and never replaces the previous one. A value that is
            // not a TraceMessage delegate throws InvalidCastException. With tracing disabled the
            // listener is null and this throws.
            set
            {
                _defaultListener.TraceMessage += (TraceMessage)value;
            }
        }

        /// <summary>
        /// Gets or sets the log level.
        /// </summary>
        /// <value>The log level.</value>
        public LogLevel Level
        {
            set
            {
                _logLevel = value;
            }
            get
            {
                return _logLevel;
            }
        }

        /// <summary>
        /// Gets or sets the trace log level.
        /// </summary>
        /// <value>The trace log level.</value>
        public LogLevel TraceLevel
        {
            set
            {
                _traceLogLevel = value;
            }
            get
            {
                return _traceLogLevel;
            }
        }

        /// <summary>
        /// Gets or sets the log format.
        /// </summary>
        /// <value>The log format.</value>
        public LogFormat Format
        {
            set
            {
                _logFormat = value;
            }

            get
            {
                return _logFormat;
            }
        }

        /// <summary>
        /// Gets or sets the custom log format.
        /// </summary>
        /// <value>The custom log format.</value>
        public string CustomLogFormat
        {
            set
            {
                _customLogFormat = value;
            }

            get
            {
                return _customLogFormat;
            }
        }

        /// <summary>
        /// Logs the exception.
        /// </summary>
        /// <param name="logLevel">The log level.</param>
        /// <param name="header">The header.</param>
        /// <param name="e">The exception.</param>
        public void LogException(LogLevel logLevel, string header, Exception e)
        {
            Log(logLevel, header, e.ToString() + InnerException(e));
        }

        /// <summary>
        /// Logs the inner exception if one exists.
        /// </summary>
        /// <param name="e">The exception.</param>
        /// <returns></returns>
        public string InnerException(Exception e)
        {
            // Only one level of inner exception is appended. The result is empty when there is
            // none.
            string s = "";
            if (e.InnerException != null)
                s += e.InnerException.ToString();

            return s;
        }
        
    }
}
