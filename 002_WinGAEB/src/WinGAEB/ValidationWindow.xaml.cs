/*
 * Shows a validation protocol in a WebBrowser control. From there it can copy focused text, print,
 * mail the HTML file named by HtmlFileName as an attachment, or refresh the protocol. When the
 * owner is the main window, docking, refreshing and closing each call into it: the two windows go
 * side by side, the owner regenerates the protocol, and TempTopmost runs on close. Errors from
 * copy, print and send are only written to the file log.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using mshtml;

namespace WinGAEB
{
    /// <summary>
    /// Interaction logic for ValidationWindow.xaml
    /// </summary>
    public partial class ValidationWindow : Window
    {
        public string HtmlFileName { get; set; }

        /// <summary>
        /// Kleinere Breite und Höhe als die Hauptwindow in Pixel
        /// </summary>
        public const double smallerThanMainWindow = 20;

        public ValidationWindow()
        {
            double height, width, temph, tempw;
            Rect rect = SystemParameters.WorkArea;
            // On a 1920 x 1040 work area, width is 1240 and height is min(1040 - 40, 800) = 800.
            // On a 1280 x 984 work area, which is not wider than 1280, the else branch gives 1240
            // x 944.
            if ((rect.Width) > 1280)
            {
                Rect rect2 = SystemParameters.WorkArea;
                temph = rect2.Height - 40;
                tempw = 1240;
                WindowState = System.Windows.WindowState.Normal;
                Height = temph <= 800 ? temph : 800;
                Width = tempw;
            }
            else
            {
                Rect rect2 = SystemParameters.WorkArea;
                height = rect2.Height - 40;
                width = SystemParameters.WorkArea.Width - 40;
                WindowState = System.Windows.WindowState.Normal;
                Height = height;
                Width = width;
            }

            InitializeComponent();

            // Closing the window by any route runs WindowClosed, which notifies the owner.
            Closed += WindowClosed;
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnCopyContentToClipboard(object sender, RoutedEventArgs e)
        {
            try
            {
                mshtml.HTMLDocument doc = WebBrowser.Document as HTMLDocument;
                // Copies only the text of the element that currently has focus in the page, not
                // the whole document. If Document is not an HTMLDocument, doc is null and the
                // resulting exception is logged.
                string activeElementText = doc.activeElement.innerText;
                Clipboard.SetText(activeElementText);
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(Tools.LogLevel.Error, "OnCopyContentToClipboard", ex);
            }
        }

        private void OnPrint(object sender, RoutedEventArgs e)
        {
            try
            {
                mshtml.IHTMLDocument2 doc = WebBrowser.Document as mshtml.IHTMLDocument2;
                // Printing is handed to the browser's Print command, with the showUI argument
                // false.
                doc.execCommand("Print", false, null);
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(Tools.LogLevel.Error, "OnPrint", ex);
            }
        }


        private void OnSend(object sender, RoutedEventArgs e)
        {
            try
            {
                Tools.MAPIWrapper mapi = new Tools.MAPIWrapper();
                // HtmlFileName must be set before sending; the mail subject uses only its
                // file-name part.
                mapi.AddAttachment(HtmlFileName);
                mapi.SendMailPopup("wingaeb Validierungsprotokoll: " + System.IO.Path.GetFileName(HtmlFileName), "");
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(Tools.LogLevel.Error, "OnSend", ex);
            }
        }

        /// <summary>
        /// Fenster an den linken Schirm andocken
        /// </summary>
        public void LeftWindowDock()
        {
            // Docks to the left half of the screen and then has the owner dock right. The window
            // leaves the maximized or minimized state first, so the new size and position apply to
            // the window as shown.
            if (WindowState != WindowState.Normal)
            {
                this.WindowState = System.Windows.WindowState.Normal;
            }
            // Takes the full work-area height and half its width at coordinates 0,0; a 1920-wide
            // work area gives 960.
            Height = System.Windows.SystemParameters.WorkArea.Height;
            Width = System.Windows.SystemParameters.WorkArea.Width / 2;
            Top = 0;
            Left = 0;

            // MainWindow
            if (this.Owner is WinGAEBMainWindow)
            {
                (this.Owner as WinGAEBMainWindow).RightWindowDock();
            }

        }

        private void OnSideBySide(object sender, RoutedEventArgs e)
        {
            LeftWindowDock();
        }

        private void OnRefresh(object sender, RoutedEventArgs e)
        {
            // MainWindow
            if (this.Owner is WinGAEBMainWindow)
            {
                // The wait cursor covers the owner's RefreshProtocol call. The browser reloads
                // only if that call returns true, and Refresh(true) forces a full reload.
                Mouse.OverrideCursor = Cursors.Wait;

                bool refresh = (this.Owner as WinGAEBMainWindow).RefreshProtocol(sender, e);

                if (refresh == true)
                {
                    WebBrowser.Refresh(true);
                }

                Mouse.OverrideCursor = null;
            }
        }

        public void WindowClosed(object sender, EventArgs e)
        {
            // MainWindow
            if (this.Owner is WinGAEBMainWindow)
            {
                (this.Owner as WinGAEBMainWindow).TempTopmost();
            }
        }


    }
}
