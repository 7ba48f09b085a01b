/*
 * Feeds each line given to Write into an attached LoadStatistics object as a "Logging message"
 * info entry, while the trace flag goes to LoggerBaseClass and the level and format are stored on
 * the inherited properties.
 */
using System.Runtime.CompilerServices;
using WinGAEB.LoadStatistics;

namespace WinGAEB.Tools
{
    public class StatisticsLogger : LoggerBaseClass
    {
        #region  Public properties
        public LoadStatistics.LoadStatistics LoadStatistics { get; set; }
        #endregion

        #region Public member functions
        public StatisticsLogger()
            : base(false)
        {
            // With no statistics attached, the null-conditional call in Write drops every line.
            LoadStatistics = null;
        }

        public StatisticsLogger(LogLevel logLevel, LogFormat logFormat, bool enableTrace, LoadStatistics.LoadStatistics loadStatistics)
            : base(enableTrace)
        {
            Level = logLevel;
            Format = logFormat;
            CustomLogFormat = "";
            LoadStatistics = loadStatistics;
        }

        /// <summary>
        /// Synchronized locks on this instance, so lines written from several threads reach AddInfo
        /// one at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public override void Write(string line)
        {
            LoadStatistics?.AddInfo("Logging message", line);
        }

        public void LogInfo(string headerInfo, string message)
        {
            base.LogInfo(headerInfo, message);
        }
        #endregion
    }
}
