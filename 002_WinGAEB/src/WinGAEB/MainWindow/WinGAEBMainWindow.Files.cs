/*
 * Provides the commands that work on files belonging to the opened document: loading an additional
 * quote or measured quantities, spreadsheet export, and sending the quote or bill by email. Each
 * command has an execute handler and a CanExecute handler. Both read the document type through
 * _myDataHandler.MyGAEB, plus licence flags from WinGAEBGlobals.CopyProtection and whether a DA86
 * document was opened for quantity entry. The execute handlers set e.Handled only on success or on
 * a licence notice. On cancellation or exceptions it is left unset, and exceptions are written to
 * the file log.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using WinGAEB.Tools;

namespace WinGAEB
{
    /// <summary>
    /// Dateien zum geöffneten LV: Angebot bzw. Abrechnungsmengen dazuladen, Excel Export, Angebot/Abrechnung per E-Mail versenden.
    /// </summary>
    public partial class WinGAEBMainWindow
    {
        #region LoadAdditionalOffer

        /// <summary>
        /// Lädt zum geöffneten LV ein Angebot (X84, D84 oder CSV) bzw. zum Auftrag (X86) Abrechnungsmengen (X31 oder X86) dazu.
        /// </summary>
        private void LoadAdditionalOfferCommandHandler(object sender, RoutedEventArgs e)
        {
            // Without a document nothing is done and the event stays unhandled.
            if (_myDataHandler == null || _myDataHandler.MyGAEB == null)
                return;

            try
            {
                // Anything other than true counts as "not DA86", which selects the quote branch
                // below.
                bool isDA86 = _myDataHandler.MyGAEB.IsDA86() == true;

                // The warning appears only when the DA86 document already holds quantities. Any
                // answer other than Yes cancels before the file dialog opens.
                if (isDA86 && _myDataHandler.MyGAEB.ContainsQuantities())
                {
                    string message = "Hinweis: Vor dem Laden einer Aufmaßdatei werden alle Mengen gelöscht und durch die Mengen aus der Aufmaßdatei ersetzt.\r\n\r\nMöchten Sie die Datei trotzdem laden ?";
                    if (MessageBox.Show(this, message, "Ladevorgang", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                        return;
                }

                // A Windows Forms dialog shown without an owner window, used inside this WPF
                // window.
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                if (isDA86)
                {
                    openFileDialog.Filter = "GAEB Abrechnungsmengen (*.x31;*.x86)|*.x31;*.x86" +
                                            "|Alle Dateien (*.*)|*.*";
                    openFileDialog.Title = "Abrechnungsmengen dazuladen";
                }
                else
                {
                    openFileDialog.Filter = "GAEB Angebot (*.x84;*.d84)|*.x84;*.d84" +
                                            "|Angebot aus Excel (*.csv;*.txt)|*.csv;*.txt" +
                                            "|Alle Dateien (*.*)|*.*";
                    openFileDialog.Title = "Angebot dazuladen";
                }
                // FilterIndex is 1-based, so 1 preselects the first filter: GAEB quantities for
                // DA86, GAEB quotes otherwise.
                openFileDialog.FilterIndex = 1;
                // The dialog starts in the main file's folder only when that file is known.
                if (_myDataHandler.CurrentMainFileInfo != null)
                    openFileDialog.InitialDirectory = _myDataHandler.CurrentMainFileInfo.DirectoryName;

                if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;

                // The statistics are kept in a local variable first, so a file with fatal errors
                // never reaches _loadStatistics.
                LoadStatistics.LoadStatistics tmpLS = _myDataHandler.LoadAdditionalOffer(openFileDialog.FileName, true);

                if (tmpLS.HasFatalErrors())
                {
                    // -> require controls
                    ShowFatalErrors(tmpLS);
                    // The UI is refreshed with null statistics instead of those of the failed
                    // file.
                    SetUIAfterOpen(true, null);
                }
                else
                {
                    // -> die Meldungen zur vorher dazugeladenen Datei verwerfen
                    if (_loadStatistics != null)
                    {
                        // If _loadStatistics is null, the new statistics are not stored there.
                        // They are still passed on to SetUIAfterOpen.
                        _loadStatistics.ClearQuoteStats();
                        _loadStatistics.AddAllStats(tmpLS);
                    }

                    // -> features requiring main file
                    SetUIAfterOpen(true, tmpLS);

                    // -> focus set on validation-tab
                    RibbonNavigate.IsSelected = true;
                    // The checking protocol is rebuilt only after a successful load, after
                    // SetUIAfterOpen has run.
                    BuildAndShowValidationProtokoll(true);
                }
                // Reached on both the fatal and the successful path. Cancelling the warning or the
                // dialog returns earlier and leaves the event unhandled.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                // The exception is only logged; the user sees no message.
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::LoadAdditionalOfferCommandHandler", ex);
            }
        }

        private void LoadAdditionalOfferCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            // All three conditions must hold: a handler, an open file and a loaded GAEB document.
            if (_myDataHandler != null && _myDataHandler.IsFileOpen && _myDataHandler.MyGAEB != null)
            {
                // For DA86, quantities may be added only when the document was opened as editable
                // and the QtyCapture licence flag is set. Any other type than DA83 or DA85
                // disables the command.
                if (_myDataHandler.MyGAEB.IsDA86() == true)
                {
                    // Abrechnungsmengen nur zum Auftrag, der zum Erfassen von Mengen geöffnet ist
                    e.CanExecute = WinGAEBGlobals.LoadingEditableDA86 && WinGAEBGlobals.CopyProtection.QtyCapture;
                }
                else
                {
                    // Angebot zur Angebotsaufforderung bzw. zum Nebenangebot
                    e.CanExecute = (_myDataHandler.MyGAEB.IsDA83() == true || _myDataHandler.MyGAEB.IsDA85() == true)
                                   && WinGAEBGlobals.CopyProtection.D83OpenAllowed;
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }

        #endregion

        #region ConvertToExcel

        /// <summary>
        /// Exportiert das LV für Excel (xls bzw. tabulatorgetrennter Text); die Spalten wählt der Anwender im ExcelExportWindow.
        /// </summary>
        private void ConvertToExcelCommandHandler(object sender, RoutedEventArgs e)
        {
            // The licence is checked again here, and a licence notice is shown instead of the
            // export when the flag is not set.
            if (WinGAEBGlobals.CopyProtection.ExcelImportExport)
            {
                try
                {
                    ExcelExportWindow dlg = new ExcelExportWindow();
                    dlg.Owner = this;
                    dlg.Icon = Icon;
                    dlg.GAEBHandler = _myDataHandler;
                    dlg.DataContext = WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings;
                    // The dialog is modal. ResultStatistics is read only after it has closed, and
                    // null means there is nothing to report.
                    dlg.ShowDialog();

                    LoadStatistics.LoadStatistics result = dlg.ResultStatistics;
                    if (result != null)
                    {
                        // Fatal errors take precedence. Otherwise errors and warnings are shown
                        // together, and a clean result shows nothing.
                        if (result.HasFatalErrors())
                            ShowFatalErrors(result);
                        else if (result.HasErrors() || result.HasWarnings())
                            ShowErrorsAndWarnings(result);
                    }
                    e.Handled = true;
                    // Focus returns to the document view after the dialog closes.
                    LVView.FocusElement();
                }
                catch (Exception ex)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::ConvertToExcelCommandHandler", ex);
                }
            }
            else
            {
                ShowNeedsLicenseWindow("Für den Excel Export benötigen Sie eine Lizenz.");
                e.Handled = true;
            }
        }

        private void ConvertToExcelCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            // Export also needs an Award in the document, not only an open file.
            if (_myDataHandler != null && _myDataHandler.IsFileOpen && _myDataHandler.MyGAEB != null && _myDataHandler.MyGAEB.Award != null)
            {
                e.CanExecute = WinGAEBGlobals.CopyProtection.ExcelImportExport;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        #endregion

        #region SendOffer

        /// <summary>
        /// Hängt das Angebot (bzw. die Abrechnung X31, oder das geöffnete Abrechnungs-LV X86) an eine E-Mail im Standard-Mailprogramm.
        /// Ein nicht gespeichertes Angebot wird vorher gespeichert.
        /// </summary>
        private void SendOfferCommandHandler(object sender, RoutedEventArgs e)
        {
            if (_myDataHandler == null || _myDataHandler.MyGAEB == null)
                return;

            try
            {
                // Stays null unless a branch below finds a saved file, in which case the "no saved
                // file" message is shown.
                string fileToSend = null;
                string subject;

                // A DA86 document not opened for quantity entry is sent as the file it was opened
                // from, without saving.
                if (_myDataHandler.MyGAEB.IsDA86() == true && !WinGAEBGlobals.LoadingEditableDA86)
                {
                    // das geöffnete Abrechnungs-LV (X86)
                    fileToSend = _myDataHandler.CurrentMainFile;
                    subject = "Abrechnung: ";
                }
                else if (WinGAEBGlobals.CopyProtection.D84WriteAllowed || WinGAEBGlobals.LoadingEditableDA86)
                {
                    // Example: an editable DA86 document gives the subject prefix "Abrechnung: ",
                    // any other document in this branch gives "Angebot: ".
                    subject = WinGAEBGlobals.LoadingEditableDA86 ? "Abrechnung: " : "Angebot: ";

                    // erst speichern: versendet wird die gespeicherte Datei
                    RoutedEventArgs saveEventArgs = new RoutedEventArgs(e.RoutedEvent);
                    // Save As is used when the handler demands it or when no additional file path
                    // exists yet. A plain Save is used when the document only has unsaved edits.
                    if (_myDataHandler.SaveAsNeeded || string.IsNullOrEmpty(_myDataHandler.CurrentAdditionalFile))
                    {
                        SaveAsCommandHandler(sender, saveEventArgs);
                        if (!saveEventArgs.Handled)
                            return;
                    }
                    else if (_myDataHandler.DataContext.Edited)
                    {
                        SaveCommandHandler(sender, saveEventArgs);
                        if (!saveEventArgs.Handled)
                            return;
                    }

                    // Sending happens only when both flags are clear after saving. Otherwise
                    // fileToSend stays null and the user is asked to save first.
                    if (!_myDataHandler.SaveAsNeeded && !_myDataHandler.DataContext.Edited)
                        fileToSend = _myDataHandler.CurrentAdditionalFile;
                }
                else
                {
                    StaticShowNeedsLicenseWindow(false, "Im Viewer-Modus können Sie keine Angebote versenden.");
                    e.Handled = true;
                    return;
                }

                // The path must still exist on disk, not merely be set.
                if (!string.IsNullOrEmpty(fileToSend) && File.Exists(fileToSend))
                {
                    MAPIWrapper mapi = new MAPIWrapper();
                    mapi.AddAttachment(fileToSend);
                    // The subject is the prefix plus the file name without folder, e.g. "Angebot:
                    // " + "Los1.x84" gives "Angebot: Los1.x84". The body is empty.
                    mapi.SendMailPopup(subject + Path.GetFileName(fileToSend), "");
                    e.Handled = true;
                }
                else
                {
                    MessageBox.Show(this, "Es ist keine gespeicherte Datei zum Versenden vorhanden. Bitte speichern Sie die Datei zuerst.", "E-Mail versenden", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::SendOfferCommandHandler", ex);
                // Unlike the other handlers here, the exception is shown to the user as well as
                // logged.
                MessageBox.Show(this, "Die E-Mail konnte nicht erstellt werden.\r\n" + ex.Message, "E-Mail versenden", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void SendOfferCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_myDataHandler != null && _myDataHandler.IsFileOpen && _myDataHandler.MyGAEB != null)
            {
                // For a non-editable DA86 document, only a file carrying the X86 bill marker and
                // having a main file path can be sent.
                if (_myDataHandler.MyGAEB.IsDA86() == true && !WinGAEBGlobals.LoadingEditableDA86)
                {
                    // nur ein erstelltes Abrechnungs-LV wird versendet
                    e.CanExecute = _myDataHandler.MyGAEB.ContainsX86BillMarker() && !string.IsNullOrEmpty(_myDataHandler.CurrentMainFile);
                }
                else
                {
                    // This checks D84WriteAllowedExternal, while the execute handler checks
                    // D84WriteAllowed. If only this flag holds, the handler shows the licence
                    // notice.
                    e.CanExecute = WinGAEBGlobals.CopyProtection.D84WriteAllowedExternal || WinGAEBGlobals.LoadingEditableDA86;
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }

        #endregion
    }
}
