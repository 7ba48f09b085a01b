using System;
using System.Security.Permissions;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Threading;

namespace ShellLib
{
    public class ShellAddRecent
    {
        public enum ShellAddRecentDocs
        {
            SHARD_PIDL = 0x00000001,
            SHARD_PATHA = 0x00000002,
            SHARD_PATHW = 0x00000003
        }

        // We want this to appear in backstage
        private const String _AppID = "JaldeDor.WinGAEB.wingaebxml";

        /// <summary>
        /// Adds path to the shell's recent documents. Every call blocks the caller for the 100 ms
        /// pause below, including when it runs on the UI thread.
        /// </summary>
        public static void AddToList(String path)
        {
            // SHARD_PATHW is UTF-16.
            ShellApi.SHAddToRecentDocs((uint)ShellAddRecentDocs.SHARD_PATHW, path);
            // So if we don't sleep here, the jumplist doesn't get updated.
            System.Threading.Thread.Sleep(100);
        }

        public static void ClearList()
        {
        }
    }
}
