/*
 * Declares the logger contract: logging by level, an info shortcut, exception logging and raw line
 * output.
 */
using System;

namespace WinGAEB.Tools
{
    public interface ILogger
    {
        void Log(LogLevel logLevel, string headerInfo, string message);
		void LogInfo(string headerInfo, string message);
        void LogException(LogLevel logLevel, string header, Exception e);
        void Write(string line);
    }
}
