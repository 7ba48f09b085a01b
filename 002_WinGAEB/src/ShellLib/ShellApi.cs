using System.Runtime.InteropServices;

namespace ShellLib
{
    /// <summary>
    /// Shell32 functions used by ShellAddRecent.
    /// </summary>
    public static class ShellApi
    {
        /// <summary>
        /// pv is marshalled as a UTF-16 string, so uFlags must select a wide-string form.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern void SHAddToRecentDocs(uint uFlags, [MarshalAs(UnmanagedType.LPWStr)] string pv);
    }
}
