/*
 * Shows a license choice dialog whose outcome is read from SelectorResult after it closes: Viewer,
 * EnterLicense, or NoResult when the close button is used. While KeepDialogOpen is true, the
 * Closing handler cancels every close request. Each of the three buttons clears that flag before
 * calling Close. Once the native window exists, the system menu style is removed, which takes away
 * the title-bar menu and close box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace WinGAEB.CopyProtection
{
    /// <summary>
    /// Interaktionslogik für LicenseSelectorWindow.xaml
    /// </summary>
    public partial class LicenseSelectorWindow : Window
    {
        /// <summary>
        /// Indexes passed to GetWindowLong and SetWindowLong to address the normal and extended
        /// style words.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int GWL_EXSTYLE = -20; // window extended style

        // extended window styles
        private const int WS_EX_DLGMODALFRAME = 0x00000001; // Double border

        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOZORDER = 0x0004;
        private const int SWP_FRAMECHANGED = 0x0020;

        private const uint WM_SETICON = 0x0080;

        #region Window styles
        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        private const int WS_SYSMENU = 0x00080000;

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);
        #endregion

        public LicenseSelectorWindow()
        {
            InitializeComponent();
            this.SelectorResult = LicenseSelctorWindowResults.NoResult;
            this.KeepDialogOpen = true;
            // Runs on every close attempt, including Alt+F4. The flag is private and only the
            // three button handlers clear it, so only they can actually close the window.
            this.Closing += (sender, e) =>
            {
                e.Cancel = this.KeepDialogOpen;
            };
        }

        public LicenseSelctorWindowResults SelectorResult { get; set; }
        private bool KeepDialogOpen { get; set; }

        /// <summary>
        /// The HWND exists only from this point on, so this style change cannot be made in the
        /// constructor.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            var source = new WindowInteropHelper(this);
            var hwnd = source.Handle;
            int extendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
            int style = GetWindowLong(hwnd, GWL_STYLE);

            // Clears just the WS_SYSMENU bit and keeps every other style bit as read.
            SetWindowLong(hwnd, GWL_STYLE, style & ~WS_SYSMENU);
        }

        private void ViewerBtn_Click(object sender, RoutedEventArgs e)
        {
            this.SelectorResult = LicenseSelctorWindowResults.Viewer;
            this.KeepDialogOpen = false;
            this.Close();
        }

        private void LicenseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.SelectorResult = LicenseSelctorWindowResults.EnterLicense;
            this.KeepDialogOpen = false;
            this.Close();
        }

        /// <summary>
        /// Leaves SelectorResult as it was, which is NoResult unless a caller set it.
        /// </summary>
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.KeepDialogOpen = false;
            this.Close();
        }
    }
}
