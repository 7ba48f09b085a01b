/*
 * Opens GAEB tender files for the main window. A menu command picks a path, and a named mutex
 * built from that path stops a second holder of the same name from opening the file. The
 * four-argument OpenFile then parses the main file and pairs it with a related offer, order or
 * quantity file that was passed in, found beside it or chosen by the user. Load results collect in
 * the shared _loadStatistics field, which the steps replace or merge into and which is returned to
 * the caller. Fatal problems are folded into one dialog by ShowFatalErrors, and SetUIAfterOpen
 * plus the validation protocol present the result when a UI is present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Printing;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using System.Xml.Serialization;
using System.ComponentModel;

using Microsoft.Win32;

using WinGAEB.Controls;
using WinGAEB.Tools;
using WinGAEB.Invoice;
using WinGAEB.LoadStatistics;

namespace WinGAEB
{
    /// <summary>
    /// The main window of WinGAEB
    /// </summary>
    public partial class WinGAEBMainWindow :RibbonWindow, INotifyPropertyChanged
    {
        #region MessageBoxes

        internal void ShowFatalErrors(LoadStatistics.LoadStatistics loadStatistics)
        {
            // first stays true until an entry has been used as caption; headerLine is true only
            // while the next entry should replace the default body rather than be appended to it.
            bool first = true;
            bool headerLine = false;
            String headerLine0 = "";
            String headerLine1 = "unbekannter Fehler";
            
            // Entries are taken in list order, so the order in FatalErrors decides which one
            // becomes the caption.
            foreach (String error in loadStatistics.FatalErrors)
            {
                if (first)
                {
                    first = false;
                    headerLine = true;
                    headerLine0 = error;
                }
                else
                {
                    if (headerLine)
                    {
                        headerLine = false;
                        // The second entry overwrites the default body instead of being appended
                        // to it, so the default text survives only when fewer than two entries
                        // exist.
                        headerLine1 = error;
                    }
                    else
                    {
                        // Each further entry is joined with CR LF, so a message box shows it on
                        // its own line.
                        headerLine1 = headerLine1 + "\r\n" + error;
                    }
                }
            }
            // The body is logged before it is displayed, so it reaches the file log even if the
            // dialog is closed unread.
            WinGAEBGlobals.FileLog.Log(LogLevel.Error, "ShowErrors", headerLine1);
            // A body containing "http:" goes to SmallErrorWindow, which receives the whole
            // statistics object rather than the folded text. The window is modal and owned by this
            // window, so it stays in front of it.
            if (!string.IsNullOrEmpty(headerLine1) && headerLine1.Contains("http:"))
            {
                //prüfen auf vorhandener Link und externen Browser klicken
                SmallErrorWindow dialog = new SmallErrorWindow(loadStatistics, "Fehler", null);
                dialog.Owner = this;
                dialog.ShowDialog();
            }
            else
            {
                // "[nl]" markers in the error text become line breaks here; this method does no
                // such replacement on the SmallErrorWindow path.
                MessageBox.Show(headerLine1.Replace("[nl]", "\r\n"), headerLine0);
            }             
        }

        /// <summary>
        /// Shows Errors and Warnings included by LoadStatistics
        /// </summary>
        /// <param name="loadStatistics">The statistics to show</param>
        internal static void ShowErrorsAndWarnings(LoadStatistics.LoadStatistics loadStatistics)
        {
            // Same folding as in ShowFatalErrors, but the first/headerLine state carries across
            // three lists in the order fatal errors, errors, warnings. Example: no fatal errors,
            // one error "E" and warnings "W1" and "W2" give caption "E" and body "W1\r\nW2".
            bool first = true;
            bool headerLine = false;
            String headerLine0 = "";
            String headerLine1 = "Unbekannter Fehler";
            // Fatal errors come first, so when any exist one of them is the caption.
            foreach (String error in loadStatistics.FatalErrors)
            {
                if (first)
                {
                    first = false;
                    headerLine = true;
                    headerLine0 = error;
                }
                else
                {
                    if (headerLine)
                    {
                        headerLine = false;
                        headerLine1 = error;
                    }
                    else
                    {
                        headerLine1 = headerLine1 + "\r\n" + error;
                    }
                }
            }
            // Continues with the state left by the fatal-error loop, so an error becomes the
            // caption only when no fatal error came before it.
            foreach (String error in loadStatistics.Errors)
            {
                if (first)
                {
                    first = false;
                    headerLine = true;
                    headerLine0 = error;
                }
                else
                {
                    if (headerLine)
                    {
                        headerLine = false;
                        headerLine1 = error;
                    }
                    else
                    {
                        headerLine1 = headerLine1 + "\r\n" + error;
                    }
                }
            }
            // Warnings also continue the same state; with only warnings present, the first warning
            // becomes the caption.
            foreach (String warning in loadStatistics.Warnings)
            {
                if (first)
                {
                    first = false;
                    headerLine = true;
                    headerLine0 = warning;
                }
                else
                {
                    if (headerLine)
                    {
                        headerLine = false;
                        headerLine1 = warning;
                    }
                    else
                    {
                        headerLine1 = headerLine1 + "\r\n" + warning;
                    }
                }
            }
            // Logged at Error level whatever list the lines came from. Unlike ShowFatalErrors,
            // there is no "[nl]" replacement and no link window. Because the method is static, the
            // message box has no owner window.
            WinGAEBGlobals.FileLog.Log(LogLevel.Error, "ShowErrors", headerLine1);
            MessageBox.Show(headerLine1, headerLine0);
        }

        #endregion messageboxes

        #region Command handling

        /// <summary>
        /// Handler for the Open command. It closes the current document first, asks for a file with
        /// a WinForms dialog and hands the path to the three-argument OpenFile, which adds the
        /// duplicate-open check.
        /// </summary>
        private void OpenCommandHandler(object sender, RoutedEventArgs e)
        {
            // if an outstanding file is open and we aren't going to close it -
            // don't do anything
            if ((_myDataHandler != null) && (_myDataHandler.IsFileOpen))
            {
                // A fresh args object is passed, so Handled starts false. If Handled is still
                // false after CloseCommandHandler, the close counts as refused and opening is
                // abandoned.
                RoutedEventArgs newEventArgs = new RoutedEventArgs(e.RoutedEvent);

                CloseCommandHandler(null, newEventArgs);

                if (!newEventArgs.Handled)
                    return;
            }

            // Everything from building the dialog to the end of the load runs inside this try.
            try
            {
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

                // Filter entries are pipe-separated pairs of label and pattern. The combined entry
                // also matches *.xml.
                openFileDialog.Filter = "GAEB Leistungsbeschreibung (*.x81;*.d81)|*.x81;*.d81" +
 "|GAEB Kostenansatz (*.x82;*.d82)|*.x82;*.d82" +
 "|GAEB Angebotsaufforderung (*.x83;*.d83)|*.x83;*.d83" +
 "|GAEB Angebot (*.x84;*.d84)|*.x84;*.d84" +
 "|GAEB Nebenangebot (*.x85;*.d85)|*.x85;*.d85" +
 "|GAEB Auftrag (*.x86;*.d86)|*.x86;*.d86" +
 "|GAEB Mengenermittlung (*.x31)|*.x31" +
 "|Alle unterstützten Formate (*.x81;*.x82;*.x83;*.x84;*.x85;*.x86;*.d81;*.d82;*.d83;*.d84;*.d85;*.d86;*.x31)|*.x81;*.x82;*.x83;*.x84;*.x85;*.x86;*.d81;*.d82;*.d83;*.d84;*.d85;*.d86;*.x31;*.xml" +
 "|Alle Dateien (*.*)|*.*";

                // FilterIndex is one-based, so the stored value selects the same entry as last
                // time; for example, 3 selects the DA83 filter.
                openFileDialog.FilterIndex = WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.LastFileOpenFilterUsed;

                // The WinForms dialog returns DialogResult.OK only when the user confirms a file.
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The chosen filter is remembered only when the user confirms; cancelling
                    // leaves the setting unchanged.
                    WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.LastFileOpenFilterUsed = openFileDialog.FilterIndex;

                    // The additional path is null and closeOnDoublette is false, so a duplicate
                    // open from the menu only shows a message and does not shut the application
                    // down.
                    OpenFile(openFileDialog.FileName, null, false);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialog or the load is only written to the log; this
                // handler shows the user no message.
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "OpenCommandHandler", ex);
            }
        }

        /// <summary>
        /// The Open command is enabled only while the copy protection reports D83OpenAllowed. WPF
        /// re-queries this, so the ribbon button follows the license state.
        /// </summary>
        private void OpenCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = WinGAEBGlobals.CopyProtection.D83OpenAllowed;
        }

        /// <summary>
        /// Guards against the same path being opened twice. A named mutex derived from the path is
        /// acquired without waiting. Only if that succeeds does the four-argument OpenFile run,
        /// with withUI true and enrichStatistics false. On a duplicate the method returns dummy
        /// statistics and, if closeOnDoublette is set, shuts the application down.
        /// </summary>
        public LoadStatistics.LoadStatistics OpenFile(string filePath, string additionalFilePath = null, bool closeOnDoublette = false)
        {
            // ret is set on both branches below, so the method never returns null from here.
            LoadStatistics.LoadStatistics ret = null;

            // Falls der Mutex noch belegt ist, der neue aber eine andere Datei bezieht, so
            // muss der alte freigegeben werden.
            if (_myDataHandler._openFileMutex != null)
            {
                // The mutex from the previous document is released and disposed before a new one
                // is made, so the old path can be opened again elsewhere.
                _myDataHandler._openFileMutex.ReleaseMutex();
                _myDataHandler._openFileMutex.Dispose();
                _myDataHandler._openFileMutex = null;
            }

            // Colons and backslashes are replaced because a backslash in a mutex name separates a
            // namespace prefix such as Global\. Example: C:\LV\bau.x83 becomes
            // WinGAEBC__LV_bau.x83.
            _myDataHandler._openFileMutex = new Mutex(false, "WinGAEB" + filePath.Replace(':', '_').Replace('\\', '_'));

            // WaitOne with a zero timeout does not block, and false means another holder already
            // owns this name. Passing false to the constructor means ownership is taken only
            // through this call.
            if (_myDataHandler._openFileMutex.WaitOne(0, false) == false)
            {
                // The mutex that could not be acquired is disposed at once, so this window keeps
                // no handle for a file it did not open.
                _myDataHandler._openFileMutex.Dispose();
                _myDataHandler._openFileMutex = null;
                // The message names the full path that was requested.
                MessageBox.Show(String.Format("Die Datei {0} ist bereits geöffnet.", filePath));
                if (closeOnDoublette)
                    Application.Current.Shutdown(0);
                // The dummy statistics give callers a non-null result without the file being read.
                ret = LoadStatistics.LoadStatistics.GetDummy();
            }
            else
            {
                // On success the mutex stays stored in _myDataHandler; this method releases it
                // only on its next call.
                ret = OpenFile(filePath, additionalFilePath, true, false);
            }

            // Callers receive either the dummy or the object returned by the four-argument
            // overload.
            return ret;
        }

        /// <summary>
        /// Open the specified file, handle any errors and set up the environment for using it.
        /// </summary>
        /// <param name="filePath">The path to the new file</param>
        /// <param name="withUI">true only if using from UI thread (InvokeRequired)</param>
        public LoadStatistics.LoadStatistics OpenFile(string filePath, string additionalFilePath, bool withUI, bool enrichStatistics)
        {
            // Set when the application was started with the PrintDocument flag. It suppresses the
            // missing-file box and the offer prompt, so no dialog waits for input during that run.
            bool pdfAfterOpen = false;

            // The static counter on the generated GAEB type is reset to 1 before each parse.
            GaebXmlData.tgGAEB._counter = 1;

            // parse CommandLine
            if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.PrintDocument) == true)
                pdfAfterOpen = true;

            // The whole load runs in one try, so an exception in any branch ends the load but
            // still reaches the enrichment step and the return.
            try
            {
                // 1.) Path and file exists?
                if (!File.Exists(filePath))
                {
                    String message = String.Format("Die Datei '{0}' konnte nicht gefunden werden.", filePath);
                    // The box appears only for an interactive, non-printing open; all other cases
                    // record the problem in the statistics instead.
                    if (withUI && !pdfAfterOpen)
                    {
                        MessageBox.Show(message,
                                        "Fehler beim Öffnen der Datei",
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Hand);
                    }
                    else
                    {
                        // The message goes on top of the fatal errors and, as E1197, into
                        // MessagesAward of the current _loadStatistics. At this point that object
                        // still holds the previous load's statistics.
                        _loadStatistics.AddFatalErrorOnTop(message);
                        tMessage msg = new tMessage("E1197", typeof(WinGAEBMainWindow).ToString(), "WinGAEBMainWindow", "OpenFile()", "Error", "Datei nicht gefunden", message);
                        _loadStatistics.MessagesAward.AddError(msg);
                    }

                    // Recent-document entries whose files are gone are pruned and the ribbon list
                    // is rebuilt, because the list may have pointed to this path.
                    WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.RecentDocumentManager.DelUnknownsDocuments();
                    UpdateRecentDocumentList();
                    // The return here skips the data handler entirely, so the currently open
                    // document stays open.
                    return _loadStatistics;
                }

                // Close any file currently open before opening the new one
                if (_myDataHandler.IsFileOpen)
                {
                    // The close is requested with NullEvent as routed event. As in the command
                    // handler, Handled still false means the close was refused.
                    RoutedEventArgs newEventArgs = new RoutedEventArgs(WinGAEBMainWindow.NullEvent);
                    CloseCommandHandler(null, newEventArgs);
                    if (!newEventArgs.Handled)
                    {
                        // On a refused close, _loadStatistics is returned unchanged and the new
                        // file is not read.
                        return _loadStatistics;
                    }
                }

                // Open the data part of the file - Let the factory do its discovering work...
                _loadStatistics = _myDataHandler.OpenDA83File(filePath);

                // Bidder comments are saved only if the license allows them and the newly parsed
                // document has ShowBidcomm set to true. With no document parsed, the license value
                // alone decides.
                _saveBidCom = WinGAEBGlobals.CopyProtection.BidderCommentAllowed;
                if (_saveBidCom && _myDataHandler.MyGAEB != null)
                    _saveBidCom = _myDataHandler.MyGAEB.ShowBidcomm == true;

                // With fatal parse errors nothing else is set up; without a UI the errors only
                // travel back in the returned statistics.
                if (_loadStatistics.HasFatalErrors()) // Datei parsen
                {
                    //  put error on UI
                    if (withUI)
                        ShowFatalErrors(_loadStatistics);
                }
                else
                {
                    // 2.) BOQCTL Prüfungen gegen tatsächliche Datei

                    if (_myDataHandler.MyGAEB != null)
                    {
                        // Only a main document that parsed without fatal errors is added to the
                        // recent list.
                        WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.RecentDocumentManager.AddDocument(filePath);

                        // The exchange phase read from the content wins over the extension. A
                        // mismatch, for example DA84 content in a .x83 file, is only reported as a
                        // warning.
                        GAEB_XML_Handler.MatchReturn fileTypeReturn = _myDataHandler.CurrentFileTypeMatchesExtension(filePath);

                        if (!fileTypeReturn._match)
                        {
                            String warningMessage = String.Format("Datenaustauschphase laut Dateiinhalt <{0}> stimmt nicht mit der Dateiendung <{1}> überein. " + "\r"
                                                                + "\t" + "Datei wird als <{0}> behandelt.", fileTypeReturn._type, fileTypeReturn._extension);
                            // The same text is stored twice: once as a plain warning and once as
                            // W2185 in MessagesAward, which EnrichLoadStatisticsWithData later
                            // links.
                            _loadStatistics.AddWarning(warningMessage);
                            tMessage warningMsg = new tMessage("W2185", typeof(WinGAEBMainWindow).ToString(), "WinGAEBMainWindow", "OpenFile()", "Warning", "Dateiendung passt nicht zum Inhalt", warningMessage);
                            _loadStatistics.MessagesAward.AddWarning(warningMsg);
                        }
                    }

                    // Second: check, if there is a supportable "matching file"
                    if (!string.IsNullOrEmpty(additionalFilePath))
                    {
                        // An additional file passed by the caller is loaded as an offer into the
                        // open main document.
                        if (File.Exists(additionalFilePath))
                        {
                            LoadStatistics.LoadStatistics tmpLS = null;
                            // For an order (DA86) main file, ZeroQty runs on the main document
                            // before the additional file is merged, with its messages going into
                            // _loadStatistics.
                            if (_myDataHandler.MyGAEB != null && _myDataHandler.MyGAEB.IsDA86() == true)
                                _myDataHandler.MyGAEB.ZeroQty(_loadStatistics);

                            tmpLS = _myDataHandler.LoadAdditionalOffer(additionalFilePath, true);

                            // The UI branch merges statistics only on success; the non-UI branch
                            // below merges them in every case.
                            if (withUI)
                            {
                                if (tmpLS.HasFatalErrors())
                                {
                                    // -> require controls
                                    ShowFatalErrors(tmpLS);
                                    // Even with fatal errors in the offer, the UI is set up for
                                    // the main file that did load.
                                    SetUIAfterOpen(true, null);
                                }
                                else
                                {
                                    // SaveAsNeeded becomes true exactly when SaveFormatMatches
                                    // reports that the additional file's format does not match.
                                    _myDataHandler.SaveAsNeeded = !_myDataHandler.SaveFormatMatches(additionalFilePath);
                                    // AddAllStats copies the offer's results into the main
                                    // statistics that are returned.
                                    _loadStatistics.AddAllStats(tmpLS);

                                    // -> features requiring main file
                                    SetUIAfterOpen(true, null);

                                    // -> focus set on validation-tab
                                    RibbonNavigate.IsSelected = true;
                                    // true makes the validation protocol include the offer part,
                                    // as in the other successful offer loads.
                                    BuildAndShowValidationProtokoll(true);
                                }
                            }
                            else
                            {
                                // Quote statistics are cleared before tmpLS's results are merged
                                // in.
                                _loadStatistics.ClearQuoteStats();
                                _loadStatistics.AddAllStats(tmpLS);
                            }
                        }
                        else
                        {
                            // A named but missing additional file is used as an output target when
                            // FixedX84Name is set: the offer is written to that path instead of
                            // read from it.
                            bool offerSaved = false;
                            if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.FixedX84Name))
                            {
                                offerSaved = true;
                                // License data is read from the vendor block before saving.
                                // SaveAsNeeded is cleared because the file is written right here.
                                ReadLicenseFromVendorBlock(true, null);
                                _myDataHandler.SaveAsNeeded = false;
                                // GAEB90 documents are written in D84 form. Otherwise X84 is
                                // written, with the LV included only when both the Plus license
                                // and the X84ContainsLV setting are set.
                                if (_myDataHandler.MyGAEB.GaebFormatType == InfoClass.GAEBType.GAEB90)
                                {
                                    _myDataHandler.SaveD84ToFile(additionalFilePath);
                                }
                                else if (WinGAEBGlobals.CopyProtection.Plus)
                                {
                                    if (WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.X84ContainsLV)
                                        _myDataHandler.SaveX84ToFile(additionalFilePath, true, true);
                                    else
                                        _myDataHandler.SaveX84ToFile(additionalFilePath, false, true);
                                }
                                else
                                {
                                    _myDataHandler.SaveX84ToFile(additionalFilePath, false, true);
                                }
                            }

                            // The fourth SetUIAfterOpen argument is !offerSaved, so it is true
                            // only when nothing was written.
                            if (withUI)
                            {
                                // -> features requiring main file
                                SetUIAfterOpen(true, null, false, !offerSaved);

                                // -> focus set on validation-tab
                                RibbonNavigate.IsSelected = true;
                                // false leaves the offer part out of the validation protocol,
                                // since no offer was read.
                                BuildAndShowValidationProtokoll(false);
                            }
                            else
                            {
                                // Without a UI, the missing additional file becomes fatal error
                                // E1198, placed in MessagesQuote rather than MessagesAward.
                                String message = String.Format("Die Datei '{0}' konnte nicht gefunden werden.", additionalFilePath);
                                _loadStatistics.AddFatalErrorOnTop(message);
                                tMessage msg = new tMessage("E1198", typeof(WinGAEBMainWindow).ToString(), "WinGAEBMainWindow", "OpenFile()", "Error", "Datei nicht gefunden", message);
                                _loadStatistics.MessagesQuote.AddError(msg);
                            }
                        }
                    }
                    else if (_myDataHandler.CurrentMainFile != null
                       && _myDataHandler.CurrentAdditionalFile == null
                       && GAEB_XML_Handler.MatchingDA84Exists(filePath)
                       && withUI != false
                       && !pdfAfterOpen)
                    {
                        // Reached only for an interactive, non-printing open of a main file with
                        // no offer loaded yet and a matching DA84 beside it; the user decides
                        // whether to load it.
                        string strTitle = "Ladevorgang";
                        String da84FileName = GAEB_XML_Handler.MatchingDA84Name(filePath);
                        string strMessage = String.Format("Möchten Sie das Angebot \"{0}\" dazu laden?", da84FileName);

                        // A YesNo box offers no cancel button, so the default branch only covers
                        // unexpected results.
                        MessageBoxResult result = MessageBox.Show(this, strMessage, strTitle, MessageBoxButton.YesNo);
                        switch (result)
                        {
                            case MessageBoxResult.Yes:
                                {
                                    LoadStatistics.LoadStatistics tmpLS;
                                    // GAEB90 offers go through LoadAdditionalOffer, XML offers
                                    // through OpenX84File.
                                    if (_myDataHandler.MyGAEB.GaebFormatType == InfoClass.GAEBType.GAEB90)
                                        tmpLS = _myDataHandler.LoadAdditionalOffer(da84FileName, true);
                                    else
                                        tmpLS = _myDataHandler.OpenX84File(da84FileName);

                                    // On success tmpLS is merged with AddRange, unlike the
                                    // AddAllStats used for a caller-supplied offer.
                                    if (tmpLS.HasFatalErrors())
                                    {
                                        // -> require controls
                                        ShowFatalErrors(tmpLS);
                                        // With a broken offer the main document is still shown,
                                        // without jumping to the protocol.
                                        SetUIAfterOpen(true, null);
                                    }
                                    else
                                    {
                                        // -> zusätzliche Infos zusammenfügen
                                        _loadStatistics.AddRange(tmpLS);

                                        // -> features requiring main file
                                        SetUIAfterOpen(true, null);

                                        // -> focus set on validation-tab
                                        RibbonNavigate.IsSelected = true;
                                        BuildAndShowValidationProtokoll(true);
                                    }
                                }
                                break;
                            // Declining still sets up the main document; the protocol is shown
                            // without the offer part.
                            case MessageBoxResult.No:
                                {
                                    // -> features requiring main file
                                    SetUIAfterOpen(true, null);

                                    // -> focus set on validation-tab
                                    RibbonNavigate.IsSelected = true;
                                    BuildAndShowValidationProtokoll(false);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    else if (_myDataHandler.CurrentMainFile == null
                        && _myDataHandler.CurrentAdditionalFile != null)
                    {
                        // The opened file was taken as a secondary file with no main file behind
                        // it. A parsed GAEB offer needs its DA83 LV, and an X31 quantity file
                        // needs its DA86 order. Each path either opens the partner first and then
                        // reloads the picked file as additional, or closes the handler.
                        if (_myDataHandler.MyGAEB != null)
                        {
                            // A DA83 found beside the offer is proposed first; otherwise the user
                            // is asked to locate one.
                            if (GAEB_XML_Handler.MatchingDA83Exists(filePath))
                            {
                                string strTitle = "Ladevorgang";
                                String da83FileName = GAEB_XML_Handler.MatchingDA83Name(filePath);
                                string strMessage = String.Format("Möchten Sie das Leistungsverzeichnis \"{0}\"" + "\r\n" + "öffnen und die eben geöffnete Datei als Angebot dazu laden?", da83FileName);

                                MessageBoxResult result = MessageBox.Show(this, strMessage, strTitle, MessageBoxButton.YesNo);
                                switch (result)
                                {
                                    case MessageBoxResult.Yes:
                                        {
                                            // The LV replaces _loadStatistics, so the offer's
                                            // first-pass statistics are discarded; the offer's
                                            // results arrive again through tmpLS.
                                            _loadStatistics = _myDataHandler.OpenDA83File(da83FileName);
                                            
                                            if (_loadStatistics.HasFatalErrors())
                                            {
                                                // -> require controls
                                                ShowFatalErrors(_loadStatistics);
                                                // A broken LV still gets the UI set up, and the
                                                // offer is not loaded.
                                                SetUIAfterOpen(true, null);
                                            }
                                            else
                                            {
                                                // The recent list records the LV, not the offer the
                                                // user picked.
                                                WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.RecentDocumentManager.AddDocument(da83FileName);

                                                // The originally picked file is reloaded as an
                                                // additional offer into the LV that was just opened.
                                                LoadStatistics.LoadStatistics tmpLS = _myDataHandler.LoadAdditionalOffer(filePath, true);

                                                if (tmpLS.HasFatalErrors())
                                                {
                                                    // -> require controls
                                                    ShowFatalErrors(tmpLS);
                                                    // Here tmpLS is passed to SetUIAfterOpen, unlike the
                                                    // other offer paths, which pass null.
                                                    SetUIAfterOpen(true, tmpLS);
                                                }
                                                else
                                                {
                                                    // -> features requiring main file
                                                    SetUIAfterOpen(true, tmpLS);

                                                    // -> focus set on validation-tab
                                                    RibbonNavigate.IsSelected = true;
                                                    BuildAndShowValidationProtokoll(true);
                                                }
                                            }
                                        }
                                        break;

                                    // Declining shows why the offer cannot be displayed and closes
                                    // the handler, so nothing stays loaded.
                                    case MessageBoxResult.No:
                                        {
                                            String strWarning0 = "Ladevorgang Abgebrochen";
                                            String strWarning1 = String.Format("Die ausgewählte Datei ist als Angebot (DA84) gekennzeichnet und kann ohne dazugehöriges Leistungsverzeichnis nicht angezeigt werden", 1);
                                            MessageBox.Show(this, strWarning1, strWarning0, MessageBoxButton.OK);

                                            _myDataHandler.Close();
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                string strTitle = "Information";
                                string strMessage = String.Format("Die ausgewählte Datei ist als Angebot (DA84) gekennzeichnet und kann\r\nohne dazugehöriges Leistungsverzeichnis nicht angezeigt werden.\r\n\r\nSie können jetzt das dazugehörige LV (DA83) auswählen.", 1);
                                MessageBox.Show(this, strMessage, strTitle, MessageBoxButton.OK);

                                // Get the directory from where to 
                                System.Windows.Forms.OpenFileDialog openLVFileDialog = new System.Windows.Forms.OpenFileDialog();

                                // The directory is read before Close, so the dialog starts where
                                // the offer lies.
                                if (_myDataHandler.CurrentAdditionalFileInfo != null)
                                {
                                    openLVFileDialog.InitialDirectory = _myDataHandler.CurrentAdditionalFileInfo.DirectoryName;
                                }
                                // The handler is closed before the LV is chosen; cancelling the
                                // dialog therefore leaves no document open.
                                _myDataHandler.Close();
                                openLVFileDialog.Filter = "GAEB Angebotsaufforderung (*.x83;*.d83)|*.x83;*.d83" +
                                                          "|Alle Dateien|*.*";
                                openLVFileDialog.FilterIndex = 1;
                                openLVFileDialog.Title = "Leistungsverzeichnis lokalisieren";
                                // Only a confirmed selection continues; cancelling ends the load
                                // with the statistics of the closed offer.
                                if (openLVFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                {
                                    _loadStatistics = _myDataHandler.OpenDA83File(openLVFileDialog.FileName);

                                    if (_loadStatistics.HasFatalErrors())
                                    {
                                        // -> require controls
                                        ShowFatalErrors(_loadStatistics);
                                        SetUIAfterOpen(true, null);
                                    }
                                    else
                                    {
                                        // As above, the LV is what enters the recent list.
                                        WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.RecentDocumentManager.AddDocument(openLVFileDialog.FileName);

                                        // Same reload as in the Yes branch, but with false as the
                                        // second LoadAdditionalOffer argument.
                                        LoadStatistics.LoadStatistics tmpLS = _myDataHandler.LoadAdditionalOffer(filePath, false);

                                        if (tmpLS.HasFatalErrors())
                                        {
                                            // -> require controls
                                            ShowFatalErrors(tmpLS);
                                            SetUIAfterOpen(true, null);
                                        }
                                        else
                                        {
                                            // -> features requiring main file
                                            SetUIAfterOpen(true, null);

                                            // -> focus set on validation-tab
                                            RibbonNavigate.IsSelected = true;
                                            BuildAndShowValidationProtokoll(true);
                                        }
                                    }
                                }
                            }
                        }
                        else if (_myDataHandler.MyGAEBx31 != null)
                        {
                            // X31 quantity files are handled only with the QtyCapture license;
                            // without it the handler is closed after a message.
                            if (WinGAEBGlobals.CopyProtection.QtyCapture)
                            {
                                // A DA86 order found beside the X31 file is proposed first;
                                // otherwise the user may pick one.
                                if (GAEB_XML_Handler.MatchingDA86Exists(filePath))
                                {
                                    string strTitle = "Ladevorgang";
                                    String da86FileName = GAEB_XML_Handler.MatchingDA86Name(filePath);
                                    string strMessage = String.Format("Möchten Sie das Leistungsverzeichnis \"{0}\" öffnen "
                                                                    + "\r\n"
                                                                    + "und die eben geöffnete Datei als Abrechnung dazu laden?", da86FileName);

                                    MessageBoxResult result = MessageBox.Show(this, strMessage, strTitle, MessageBoxButton.YesNo);
                                    switch (result)
                                    {
                                        case MessageBoxResult.Yes:
                                            {
                                                // The order replaces _loadStatistics as the main
                                                // document.
                                                _loadStatistics = _myDataHandler.OpenDA86File(da86FileName);

                                                if (_loadStatistics.HasFatalErrors())
                                                {
                                                    // -> require controls
                                                    ShowFatalErrors(_loadStatistics);
                                                    SetUIAfterOpen(true, null);
                                                }
                                                else
                                                {
                                                    WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.RecentDocumentManager.AddDocument(da86FileName);

                                                    // The order's quantities are zeroed before the X31
                                                    // data is loaded as additional file.
                                                    if (_myDataHandler.MyGAEB != null)
                                                        _myDataHandler.MyGAEB.ZeroQty(_loadStatistics);

                                                    LoadStatistics.LoadStatistics tmpLS = _myDataHandler.LoadAdditionalOffer(filePath, true);

                                                    if (tmpLS.HasFatalErrors())
                                                    {
                                                        // -> require controls
                                                        ShowFatalErrors(tmpLS);
                                                        SetUIAfterOpen(true, null);
                                                    }
                                                    else
                                                    {
                                                        // -> features requiring main file
                                                        SetUIAfterOpen(true, null);

                                                        // -> focus set on validation-tab
                                                        RibbonNavigate.IsSelected = true;
                                                        BuildAndShowValidationProtokoll(true);
                                                    }
                                                }
                                            }
                                            break;

                                        case MessageBoxResult.No:
                                            {
                                                String strWarning0 = "Ladevorgang Abgebrochen";
                                                String strWarning1 = String.Format("Die ausgewählte Datei ist als Abrechnung gekennzeichnet und kann ohne dazugehöriges Leistungsverzeichnis nicht angezeigt werden", 1);
                                                MessageBox.Show(this, strWarning1, strWarning0, MessageBoxButton.OK);

                                                _myDataHandler.Close();                                                
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                else
                                {
                                    // No order was found beside the X31 file: the directory is
                                    // captured, the handler closed, and the user may pick an X86
                                    // order.
                                    String openDirectory = null;
                                    string message = "Ladevorgang";
                                    string warning = "Die ausgewählte Datei ist als Abrechnung gekennzeichnet und kann ohne dazugehöriges Leistungsverzeichnis nicht angezeigt werden.";
                                    warning += "\r\n\r\nSie können jetzt den dazugehörigen Auftrag (DA 86) auswählen.";


                                    MessageBoxResult result = MessageBox.Show(this, warning, message,
                                                                        MessageBoxButton.OK);

                                    // Get the directory from where to 
                                    if (_myDataHandler.CurrentAdditionalFileInfo != null)
                                    {
                                        openDirectory = _myDataHandler.CurrentAdditionalFileInfo.DirectoryName;
                                    }

                                    _myDataHandler.Close();

                                    // The file dialog opens only when the box returns OK.
                                    if (result == MessageBoxResult.OK)
                                    {
                                        System.Windows.Forms.OpenFileDialog openLVFileDialog = new System.Windows.Forms.OpenFileDialog();
                                        if (!string.IsNullOrEmpty(openDirectory))
                                            openLVFileDialog.InitialDirectory = openDirectory;

                                        openLVFileDialog.Filter = "X86 GAEB XML Auftrag (*.x86)|*.x86" +
                                                                  "|Alle Dateien|*.*";
                                        openLVFileDialog.FilterIndex = 1;
                                        openLVFileDialog.Title = "Leistungsverzeichnis lokalisieren";
                                        if (openLVFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                        {
                                            _loadStatistics = _myDataHandler.OpenDA86File(openLVFileDialog.FileName);

                                            // A fatal error in the chosen order stops here, with
                                            // the UI set up for whatever the handler holds.
                                            if (_loadStatistics.HasFatalErrors())
                                            {
                                                // -> require controls
                                                ShowFatalErrors(_loadStatistics);
                                                SetUIAfterOpen(true, null);
                                            }
                                            else if (_myDataHandler.MyGAEB != null)
                                            {
                                                // The chosen file must be a DA86 order without a
                                                // bill marker. Otherwise a message is shown and the
                                                // order stays open without the X31 data.
                                                if (_myDataHandler.MyGAEB.IsDA86() == true)
                                                {
                                                    if (_myDataHandler.MyGAEB.ContainsX86BillMarker() == false)
                                                    {
                                                        // Only an accepted order is added to the recent
                                                        // list.
                                                        WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.RecentDocumentManager.AddDocument(openLVFileDialog.FileName);

                                                        // open order
                                                        _myDataHandler.MyGAEB.ZeroQty(_loadStatistics);

                                                        // The X31 file is loaded with false as second
                                                        // argument, as in the manual LV path.
                                                        LoadStatistics.LoadStatistics tmpLS = _myDataHandler.LoadAdditionalOffer(filePath, false);

                                                        if (tmpLS.HasFatalErrors())
                                                        {
                                                            // -> require controls
                                                            ShowFatalErrors(tmpLS);
                                                            SetUIAfterOpen(true, null);
                                                        }
                                                        else
                                                        {
                                                            // -> features requiring main file
                                                            SetUIAfterOpen(true, tmpLS);

                                                            // -> focus set on validation-tab
                                                            RibbonNavigate.IsSelected = true;
                                                            BuildAndShowValidationProtokoll(true);
                                                        }

                                                        // An InvoiceData window is created with this window
                                                        // as owner and with the same icon; its dialog type
                                                        // follows the next question.
                                                        InvoiceData idlg = new InvoiceData();
                                                        idlg.Owner = this;
                                                        idlg.Icon = this.Icon;

                                                        bool createNew = false;
                                                        warning = String.Format("Möchten Sie auf Basis der erfassten Daten einen neuen Abrechnungszeitraum beginnen?", 1);
                                                        // Yes starts a new billing period through
                                                        // ShowInvoiceDialog; No only sets EditInvoice and
                                                        // shows no further dialog here.
                                                        result = MessageBox.Show(this, warning, "Ladevorgang", MessageBoxButton.YesNo);

                                                        if (result == MessageBoxResult.Yes) // warning == "Abschlagsrechnung" ...
                                                        {
                                                            idlg.InvoiceDialogType = DialogTypeEnum.AnotherInvoice;
                                                            createNew = true;
                                                        }
                                                        else //Aufmaß oder Schlussrechnung ...
                                                        {
                                                            idlg.InvoiceDialogType = DialogTypeEnum.EditInvoice;
                                                            createNew = false;
                                                        }
                                                        if (createNew)
                                                        {
                                                            // ShowInvoiceDialog receives the answer of the
                                                            // question box; only a true result refreshes the
                                                            // data context.
                                                            bool? invoiceResult = ShowInvoiceDialog(false, result);

                                                            if (invoiceResult == true)
                                                            {
                                                                // The data context is rebuilt for the current main
                                                                // file with dummy statistics and FileLoadedType.xam,
                                                                // and the UI is then set up again.
                                                                _myDataHandler.UpdateDataContext(LoadStatistics.LoadStatistics.GetDummy(), _myDataHandler.CurrentMainFile, _myDataHandler.MyGAEB.MainFileType, InfoClass.FileLoadedType.xam, _myDataHandler.MyGAEB.GaebFormatType, null);
                                                                SetUIAfterOpen(true, null);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // An order already marked as bill accepts no
                                                        // quantity file, so only the order is shown.
                                                        string strTitle = "Information";
                                                        string strMessage = String.Format("Die ausgewählte Datei ist als Abrechnung gekennzeichnet, das Aufmaß kann nicht dazu geladen werden.", 1);
                                                        MessageBox.Show(this, strMessage, strTitle, MessageBoxButton.OK);

                                                        // -> focus set on positionview
                                                        SetUIAfterOpen(true, null);
                                                        RibbonNavigate.IsSelected = true;
                                                    }
                                                }
                                                else
                                                {
                                                    // A non-DA86 file cannot take quantities; it stays
                                                    // open as a plain document.
                                                    string strTitle = "Information";
                                                    string strMessage = String.Format("Die ausgewählte Datei ist nicht als Auftrag gekennzeichnet, das Aufmaß kann nicht dazu geladen werden.", 1);
                                                    MessageBox.Show(this, strMessage, strTitle, MessageBoxButton.OK);

                                                    // -> focus set on positionview
                                                    SetUIAfterOpen(true, null);
                                                    RibbonNavigate.IsSelected = true;
                                                }
                                            }
                                            else
                                            {
                                                // MyGAEB is null for the chosen file, so the content
                                                // could not be read and the handler is closed.
                                                string strTitle = "Information";
                                                string strMessage = String.Format("Die ausgewählte Datei kann nicht verarbeitet werden.\r\nIhr Inhalt konnte nicht gelesen werden.", 1);
                                                MessageBox.Show(this, strMessage, strTitle, MessageBoxButton.OK);

                                                _myDataHandler.Close();            
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                string strTitle = "Information";
                                // Without the quantity license the X31 file is refused and closed.
                                string strMessage = String.Format("Die ausgewählte Datei ist als Aufmaß gekennzeichnet. Sie verfügen nicht über die dafür erforderliche Mengenabrechnungs-Lizenz", 1);
                                MessageBox.Show(this, strMessage, strTitle, MessageBoxButton.OK);

                                _myDataHandler.Close();                                
                            }
                        }
                        else
                        {
                            // Neither MyGAEB nor MyGAEBx31 is set, so the type is unknown and the
                            // handler is closed.
                            string strTitle = "Information";
                            string strMessage = String.Format("Die ausgewählte Datei kann nicht angezeigt werden weil ihr Typ nicht bekannt ist.", 1);
                            MessageBox.Show(this, strMessage, strTitle, MessageBoxButton.OK);

                            _myDataHandler.Close();                            
                        }
                    }
                    else if (withUI)
                    {
                        // -> features requiring main file
                        SetUIAfterOpen(true, null);

                        // -> focus set on validation-tab
                        RibbonNavigate.IsSelected = true;
                        // The X8x part of the protocol is shown only when an additional file is
                        // loaded.
                        bool showX8xProtocol = !string.IsNullOrEmpty(_myDataHandler.CurrentAdditionalFile);
                        BuildAndShowValidationProtokoll(showX8xProtocol);                        
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any branch are only logged; whatever _loadStatistics holds at
                // that point is still returned.
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "OpenFile", ex);
            }

            // Enrichment runs in its own try, so a load failure above does not skip it, and a
            // failure here does not lose the result. Only callers passing enrichStatistics true
            // get it; the three-argument OpenFile passes false.
            try
            {
                // verknüpft die _loadStatistics.Errors und .Warnings mit den _loadStatistics.Messages
                if (enrichStatistics && _loadStatistics != null)
                {
                    // Enrichment needs the document that is loaded now, so it runs after every
                    // branch has finished.
                    EnrichLoadStatisticsWithData(_loadStatistics);
                    // FillStatisticCounters runs after enrichment and sorting, so it sees the
                    // messages in their enriched form.
                    _loadStatistics.FillStatisticCounters();
                }
            }
            catch (Exception ex)
            {
                // Logged under the same name as load failures, so both appear as OpenFile in the
                // file log.
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "OpenFile", ex);
            }

            // Returns the field, not a local copy, so callers share the object this window keeps.
            return _loadStatistics;
        }

        /// <summary>
        /// ggf. Bereinigung der Statistikdaten nach dem Laden von Angebot/Kalkulation, da jetzt
        /// erst "RefCollArt19" existiert!!
        /// </summary>
        /// <param name="loadStatistics"></param>
        private void EnrichLoadStatisticsWithData(LoadStatistics.LoadStatistics loadStatistics)
        {
            // Nothing happens without a data handler or statistics.
            if (_myDataHandler != null && loadStatistics != null)
            {
                // The statistics link their messages against the loaded document and the handler.
                loadStatistics.EnrichLoadStatisticsWithData(_myDataHandler.MyGAEB, _myDataHandler);
                // Sorting follows enrichment, so the enriched messages are sorted as well.
                loadStatistics.SortMessages();
            }
        }

        #endregion commandhandler
    }
    
}
