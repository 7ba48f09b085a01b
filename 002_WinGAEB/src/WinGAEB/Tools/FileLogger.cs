using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace WinGAEB.Tools
{
    /// <summary>
    /// File Logger with methods to log text under different log levels.
    /// </summary>
    public class FileLogger : LoggerBaseClass
    {
        private TextWriter _logFile = null;
        /// <summary>
        /// Used by the parameterless constructor; %TEMP% is expanded once, when the instance is
        /// created.
        /// </summary>
        private string _logFilePath = Environment.ExpandEnvironmentVariables(@"%TEMP%\FileLogger.txt");

        /// <summary>
        /// Initializes a new instance of the FileLogger class.
        /// </summary>
        public FileLogger()
            : base(false)
        {
        }


        /// <summary>
        /// Initializes a new instance of the FileLogger class.
        /// </summary>
        /// <param name="logFilePath">Specify the file for logging.</param>
        /// <param name="logLevel">Specify the logging level.</param>
        /// <param name="logFormat">Specify the logging format.</param>
        /// <param name="customFormatString">custom format string. Use {0} for message string and {1} for header string. If only {0} is used then the header information of the logger is ignored.</param>
        /// <param name="openFileOnFirstWrite">if set to <c>true</c>, the file will be opened not before the first write.</param>
        /// <param name="enableTrace">if set to <c>true</c>, the logger also traces the messages.</param>
        public FileLogger(string logFilePath, LogLevel logLevel, LogFormat logFormat, string customFormatString, bool openFileOnFirstWrite, bool enableTrace)
            : base(enableTrace)
        {
            Level = logLevel;
            Format = logFormat;
            CustomLogFormat = customFormatString;
            _logFilePath = logFilePath;
            // With openFileOnFirstWrite the file is opened by the first Write instead.
            if (openFileOnFirstWrite == false)
                Open(logFilePath);
        }

        /// <summary>
        /// Opens the specified file for logging.
        /// </summary>
        /// <param name="logFilePath">Specify the file for logging.</param>
        /// <returns>
        /// true on success, otherwise false
        /// </returns>
        public bool Open(string logFilePath)
        {
            bool bSucceded = false;
            // While a file is open, Open does nothing and returns false, and the current file and
            // path stay unchanged.
            if (_logFile == null)
            {
                try
                {
                    _logFilePath = logFilePath;
                    // This StreamWriter constructor overwrites an existing file rather than
                    // appending. Errors such as a bad path or missing access are swallowed, and
                    // the result stays false.
                    _logFile = new StreamWriter(_logFilePath);
                    if (_logFile != null)
                        bSucceded = true;
                }
                catch (Exception)
                {

                }
            }
            return bSucceded;
        }

        /// <summary>
        /// When overridden in a derived class, writes the specified text line.
        /// </summary>
        /// <param name="line">The text line.</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public override void Write(string line)
        {
            // The Synchronized attribute locks the instance for the whole call, so lines from
            // several threads do not interleave. If opening failed, every Write tries again.
            if (_logFile == null)
                Open(_logFilePath);

            if (_logFile != null)
            {
                _logFile.WriteLine(line);
                // Flushed after each line so the log survives an abrupt end of the process.
                _logFile.Flush();
            }
        }

        /// <summary>
        /// Logs the specified text under the log level Info.
        /// </summary>
        /// <param name="headerInfo">The header info text.</param>
        /// <param name="message">The message.</param>
        public new void LogInfo(string headerInfo, string message)
        {
            // Declared with new, so a call through a LoggerBaseClass reference goes straight to
            // the base method.
            base.LogInfo(headerInfo, message);
        }

        /// <summary>
        /// Closes the logfile and flushes.
        /// </summary>
        public void Close()
        {
            if (_logFile != null)
            {
                _logFile.Close();
                // Reset to null so a later Write reopens the same path, which overwrites its
                // earlier content.
                _logFile = null;
            }
        }
    }


}
