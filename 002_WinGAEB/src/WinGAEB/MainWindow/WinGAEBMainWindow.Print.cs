/*
 * Handles the print, quick-print and page-preview commands. Each path calls PrintPrepare with a
 * page range and then uses what _lvPrinter produced: the LVDocument paginator for printing and the
 * XpsDocument for the preview. PrintDone runs in a finally block, so the screen view is restored
 * even when preparing or printing throws. Errors are logged, not rethrown. The queue chosen in the
 * full print dialog is stored on _lvPrinter, so later dialogs and quick prints reuse that printer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinGAEB.Tools;

namespace WinGAEB
{
    /// <summary>
    /// Drucken, Schnelldruck und Seitenansicht: PrintPrepare baut das Druckdokument (LVPrinter), PrintDone stellt
    /// die Bildschirmansicht wieder her.
    /// </summary>
    public partial class WinGAEBMainWindow
    {
        private void PrintCommandHandler(object sender, RoutedEventArgs e)
        {
            PrintDialog dlg = NewPrintDialog();
            // Lets the user type pages such as 2-5. Any other selection (all pages, selection,
            // current page) falls through to the full range 1..int.MaxValue in the call below.
            dlg.UserPageRangeEnabled = true;
            if (dlg.ShowDialog() == true)
            {
                // Stored before printing, so the printer is remembered even when PrintLV fails.
                _lvPrinter.LastPrintQueue = dlg.PrintQueue;
                PrintLV(dlg, dlg.PageRangeSelection == PageRangeSelection.UserPages ? dlg.PageRange : new PageRange(1, int.MaxValue));
            }
        }

        private void PrintCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }

        private void QuickPrintCommandHandler(object sender, RoutedEventArgs e)
        {
            // No dialog is shown: all pages go to the last used printer, or to the default one if
            // none has been used yet.
            PrintLV(NewPrintDialog(), new PageRange(1, int.MaxValue));
        }

        private void QuickPrintCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }

        private void PageViewCommandHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                // The preview is always built for the whole document; the page range only applies
                // to real printing.
                PrintPrepare(new PageRange(1, int.MaxValue));
                Window pageView = new Window();
                pageView.Title = WinGAEBCustomCommands.PageView.Text + " - " + Title;
                pageView.Owner = this;
                pageView.Icon = Icon;
                pageView.Content = new DocumentViewer { Document = _lvPrinter.XpsDocument.GetFixedDocumentSequence() };
                // ShowDialog blocks until the preview is closed, so PrintDone in the finally block
                // runs only after the viewer no longer shows the prepared XPS document.
                pageView.ShowDialog();
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::PageViewCommandHandler", ex);
            }
            finally
            {
                PrintDone(this, EventArgs.Empty);
            }
        }

        private void PageViewCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = DocumentIsShown();
        }

        // the printer of the last print, else the default printer
        private PrintDialog NewPrintDialog()
        {
            PrintDialog dlg = new PrintDialog();
            if (_lvPrinter.LastPrintQueue != null)
                dlg.PrintQueue = _lvPrinter.LastPrintQueue;
            return dlg;
        }

        private void PrintLV(PrintDialog dlg, PageRange pageRange)
        {
            try
            {
                PrintPrepare(pageRange);
                dlg.PrintDocument(_lvPrinter.LVDocument.DocumentPaginator, Title);
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::PrintLV", ex);
            }
            finally
            {
                PrintDone(this, EventArgs.Empty);
            }
            // This sits outside the finally block, so focus also returns to the document after a
            // logged print error.
            LVView.FocusElement();
        }
    }
}
