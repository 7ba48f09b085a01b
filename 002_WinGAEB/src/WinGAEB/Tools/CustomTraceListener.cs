/*
 * Forwards trace output to TraceMessage subscribers as event args. With no subscriber, the text is
 * dropped.
 */
using System;
using System.Diagnostics;

namespace WinGAEB.Tools
{
    public class CustomTraceListener : TraceListener
    {
        public event TraceMessage TraceMessage;


        public override void Write(string message)
        {
            if (this.TraceMessage != null)
            {
                var eventArgs = new TraceMessageEventArgs();
                eventArgs.Message = message;
                this.TraceMessage(this, eventArgs);
            }
        }

        public override void WriteLine(string message)
        {
            // Appends "\n\r" (LF, then CR) before forwarding.
            Write(message + "\n\r");
        }
    }
}
