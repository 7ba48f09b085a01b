/*
 * Writes XML-like tag lines through the file logger, one tag per line.
 */
using System;

namespace WinGAEB.Tools
{
    public class XMLFileLogger : FileLogger
    {

        /// <summary>
        /// Forces the Custom format "{0}". Since it has no {1}, LogString formats only the message,
        /// so each line holds just the tag text, with no header, time or level. The passed
        /// logFormat has no effect here.
        /// </summary>
        public XMLFileLogger(string logFilePath, LogLevel logLevel, LogFormat logFormat, bool openFileOnFirstWrite, bool enableTrace) : 
            base(logFilePath, logLevel, LogFormat.Custom, "{0}", openFileOnFirstWrite, enableTrace)
            {
                
            }


        public void LogTagStart(MarkupElement element, string type, string info)
        {
            // Each tag is logged at Info level, so it is written only if Info is at or above the
            // configured Level.
            LogInfo("", String.Format("<{0} style='{1}' FlowDocID='{2}'>{3}", type, element.Style, element.FlowDocId, info));
        }

        public void LogTagStart(string type)
        {
            LogInfo("", String.Format("<{0}>", type));
        }

        public void LogTagEnd(string type)
        {
            LogInfo("", String.Format("</{0}>", type));
        }

        public void LogStandaloneTag(MarkupElement element, string type)
        {
            LogInfo("", String.Format("<{0} style='{1}' FlowDocID='{2}' />", type, element.Style, element.FlowDocId));
        }
    }



}
