using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using WinGAEB.Tools;

namespace WinGAEB
{
    /// <summary>
    /// Hilfe, Neuigkeiten, Dokument schließen und Programm beenden.
    /// </summary>
    public partial class WinGAEBMainWindow
    {
        private const string SupportUri = "http://www.support-portal.example/support.php";
        // the download page lists the "Versionsneuerungen" (see OpenUpdateDialog)
        private const string NewsUri = "http://www.vendor.example/download";

        private void OpenUri(string uri)
        {
            try
            {
                Process.Start(new ProcessStartInfo(uri));
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::OpenUri", ex);
            }
        }

        private void HelpCommandHandler(object sender, RoutedEventArgs e)
        {
            OpenUri(SupportUri);
        }

        private void HelpQtyCommandHandler(object sender, RoutedEventArgs e)
        {
            OpenUri(SupportUri);
        }

        private void HelpCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void NewsCommandHandler(object sender, RoutedEventArgs e)
        {
            OpenUri(NewsUri);
        }

        private void MyCloseCommandHandler(object sender, RoutedEventArgs e)
        {
            CloseCommandHandler(sender, e);
        }

        // closing the window asks to save the document (MainWindow_Closing)
        private void MyShutdownCommandHandler(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
