/*
 * Opens a mail in the default mail program through Simple MAPI. AddAttachment collects file paths.
 * SendMailPopup copies them into an unmanaged array of MapiFileDesc, calls MAPISendMail with logon
 * UI and dialog flags and no recipients, then frees the marshaled strings and the array. The
 * attachment list is not cleared, so a second SendMailPopup attaches the same files again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace WinGAEB.Tools
{
    /// <summary>
    /// E-Mail über das Standard-Mailprogramm (Simple MAPI, MAPISendMail): die Mail wird mit den Anhängen im
    /// Mailprogramm geöffnet, der Benutzer ergänzt die Empfänger und sendet sie ab.
    /// </summary>
    public class MAPIWrapper
    {
        private const int MAPI_LOGON_UI = 0x00000001;
        private const int MAPI_DIALOG = 0x00000008;
        private const int SUCCESS_SUCCESS = 0;
        private const int MAPI_USER_ABORT = 1;

        private readonly List<string> _attachments = new List<string>();

        /// <summary>
        /// These are classes with sequential ANSI layout, so an instance is passed to MAPISendMail
        /// as a pointer to the native structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        public void AddAttachment(string fileName)
        {
            _attachments.Add(fileName);
        }

        /// <summary>
        /// Öffnet die Mail im Mailprogramm (mit Anmeldedialog, falls nötig).
        /// </summary>
        public void SendMailPopup(string subject, string body)
        {
            MapiMessage message = new MapiMessage();
            message.subject = subject;
            message.noteText = body;

            // The native size of one file descriptor is used as the stride between array elements.
            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            message.fileCount = _attachments.Count;
            // With no attachments, files stays a null pointer and fileCount is 0.
            message.files = _attachments.Count > 0 ? Marshal.AllocHGlobal(size * _attachments.Count) : IntPtr.Zero;
            // Counts the descriptors already marshaled, so the finally block destroys only those
            // whose strings were allocated.
            int written = 0;
            try
            {
                for (; written < _attachments.Count; written++)
                {
                    MapiFileDesc file = new MapiFileDesc();
                    // In Simple MAPI, -1 means the attachment is not placed at a position inside
                    // the body text.
                    file.position = -1;
                    file.path = _attachments[written];
                    file.name = Path.GetFileName(_attachments[written]);
                    // Passing false is correct because the AllocHGlobal memory holds no earlier
                    // structure to free.
                    Marshal.StructureToPtr(file, new IntPtr(message.files.ToInt64() + written * size), false);
                }

                int result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
                // A user who cancels the mail dialog is not treated as an error.
                if (result != SUCCESS_SUCCESS && result != MAPI_USER_ABORT)
                {
                    throw new InvalidOperationException(string.Format("MAPISendMail ist mit Fehler {0} fehlgeschlagen.", result));
                }
            }
            finally
            {
                for (int i = 0; i < written; i++)
                {
                    // Frees the ANSI strings that StructureToPtr allocated for each marshaled
                    // descriptor.
                    Marshal.DestroyStructure(new IntPtr(message.files.ToInt64() + i * size), typeof(MapiFileDesc));
                }
                if (message.files != IntPtr.Zero)
                {
                    // The array itself is freed only after its strings have been released.
                    Marshal.FreeHGlobal(message.files);
                }
            }
        }
    }
}
