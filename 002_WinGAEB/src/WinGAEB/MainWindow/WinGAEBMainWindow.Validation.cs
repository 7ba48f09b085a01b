using System;
using System.Windows;
using System.Windows.Navigation;
using mshtml;

namespace WinGAEB
{
    /// <summary>
    /// Was das Prüfprotokoll-Fenster (ValidationWindow) vom Hauptfenster braucht.
    /// </summary>
    public partial class WinGAEBMainWindow
    {
        /// <summary>
        /// Hauptfenster an den rechten Schirm andocken (das Protokoll steht links, siehe ValidationWindow.LeftWindowDock).
        /// </summary>
        public void RightWindowDock()
        {
            if (WindowState != WindowState.Normal)
            {
                WindowState = WindowState.Normal;
            }
            Height = SystemParameters.WorkArea.Height;
            Width = SystemParameters.WorkArea.Width / 2;
            Top = 0;
            Left = SystemParameters.WorkArea.Width / 2;
        }

        /// <summary>
        /// Protokoll neu erstellen; ein geändertes Angebot wird vorher gespeichert (wie bei "Angebot prüfen").
        /// </summary>
        /// <returns>true, wenn das Protokoll neu erstellt wurde</returns>
        public bool RefreshProtocol(object sender, RoutedEventArgs e)
        {
            if (_validationWithAdditionalFile && _myDataHandler.DataContext != null && _myDataHandler.DataContext.Edited)
            {
                SaveCommandHandler(sender, e);
                if (!e.Handled)
                {
                    return false;
                }
            }

            string htmlFileName = BuildValidationProtokoll();
            if (string.IsNullOrEmpty(htmlFileName))
            {
                return false;
            }
            if (htmlFileName != _validationWindow.HtmlFileName)
            {
                _validationWindow.HtmlFileName = htmlFileName;
                _validationWindow.WebBrowser.Navigate(new Uri(@"file:" + htmlFileName));
            }
            return true;
        }

        /// <summary>
        /// Hängt die Klicks im angezeigten Protokoll ein (ClickEventHandler: Sprung zur OZ).
        /// </summary>
        private void WebBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            _validationWindowDocument = _validationWindow.WebBrowser.Document as IHTMLDocument2;
            if (_validationWindowDocument != null)
            {
                _validationWindowDocumentEvent = (HTMLDocumentEvents2_Event)_validationWindowDocument;
                _validationWindowDocumentClickEventHandler = new HTMLDocumentEvents2_onclickEventHandler(ClickEventHandler);
                _validationWindowDocumentEvent.onclick += _validationWindowDocumentClickEventHandler;
            }
        }

        /// <summary>
        /// Hauptfenster nach vorne holen, wenn das Protokoll geschlossen wird.
        /// </summary>
        public void TempTopmost()
        {
            Topmost = true;
            Activate();
            Topmost = false;
        }
    }
}
