/*
 * Carries trace message data (text, file name and timestamp) in event arguments, together with the
 * matching event delegate.
 */
using System;

namespace WinGAEB.Tools
{
    public class TraceMessageEventArgs : EventArgs
    {
        /// <summary>
        /// These are public fields rather than properties, so handlers can read and overwrite them
        /// directly.
        /// </summary>
        public String Message;
        public String FileName;
        public DateTime tStamp;
    }

    public delegate void TraceMessage(Object Sender, TraceMessageEventArgs e);

}
