using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;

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

        // opens the page in the browser, as the links of the start page do
        private void OpenUri(string uri)
        {
            Hyperlink_RequestNavigate(this, new RequestNavigateEventArgs(new Uri(uri), null));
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
