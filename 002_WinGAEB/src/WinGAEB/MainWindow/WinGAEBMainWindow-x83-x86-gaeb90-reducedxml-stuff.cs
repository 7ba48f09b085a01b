/*
 * Adds the "save as" commands of the main window, which write the loaded GAEB data as an X31
 * quantity file, a D84/X84 bid, X83, X86, GAEB 90 or reduced XML, together with the CanExecute
 * handlers that enable them. Each command handler first checks a flag on
 * WinGAEBGlobals.CopyProtection. It then fills a Windows Forms SaveFileDialog with a filter and a
 * default name taken from _myDataHandler's current file, calls the matching Save method on
 * _myDataHandler and sets e.Handled only when that method reports success. Most handlers then
 * offer to open the written file through StartAnotherInstance. The handlers share _myDataHandler
 * and the _loadStatistics field, which some of them replace with an empty LoadStatistics. License
 * failures are shown through the two license windows, and the static variant lets callers without
 * a window reference reach them.
 */
using System;
using System.Windows;
using WinGAEB.LoadStatistics;
using WinGAEB.Tools;

namespace WinGAEB
{
    public partial class WinGAEBMainWindow
    {
        #region DA83/DA81 stuff 

        /// <summary>
        /// Handles "save as" for the loaded file along one of two branches: a DA86 file is written
        /// as X31 quantities, and anything else is written as a D84 or X84 bid. Any exception is
        /// only logged, so the user sees no error for it.
        /// </summary>
        void SaveAsCommandHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                // Saving needs either the bid-write license or a DA86 file loaded in editable
                // mode. Without either, the viewer-mode license message is shown instead and the
                // event is marked handled.
                if (WinGAEBGlobals.CopyProtection.D84WriteAllowed || WinGAEBGlobals.LoadingEditableDA86)
                {
                    System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();

                    if (_myDataHandler.MyGAEB.IsDA86() == true)
                    {
                        // GAEB 90 quantity files cannot be written, so the handler informs the
                        // user and returns before any dialog opens. This early return also skips
                        // the title refresh and refocus at the end.
                        if (_myDataHandler.MyGAEB.GaebFormatType == InfoClass.GAEBType.GAEB90)
                        {
                            // GAEB D86 Files writing is not yet implemented
                            var caption = "Aufmaß speichern";
                            var messageBoxText = "Aufmaß für GAEB 90 Dateien ist nicht implementiert";
                            System.Windows.MessageBox.Show(this, messageBoxText, caption);

                            return;
                        }

                        dlg.Filter = "X31 GAEB XML - Mengenermittlung (*.x31)|*.x31";
                        dlg.InitialDirectory = _myDataHandler.CurrentMainFileInfo.DirectoryName;

                        // Removes the extension from the main file name, for example "Bau.d86"
                        // with Extension ".d86" becomes "Bau".
                        var tempFileName = _myDataHandler.CurrentMainFileInfo.Name.Substring(0, _myDataHandler.CurrentMainFileInfo.Name.Length - _myDataHandler.CurrentMainFileInfo.Extension.Length);

                        // Try to copy the filename
                        if (tempFileName.EndsWith(".AR"))
                        {
                            // A base name ending in ".AR" loses its last six characters, not only
                            // the three of ".AR".
                            tempFileName = string.Format("{0}", tempFileName.Substring(0, tempFileName.Length - 6));                            
                        }
                        // The header's invoice type and sequential number are captured here and
                        // written back into _myDataHandler after a successful X31 save. If the
                        // header has no invoice type specified, both stay null and null is what
                        // gets written back.
                        tgInvoiceHeaderInvoiceType? orgInvoiceType = null;
                        string orgSequentialNo = null;

                        // If there is no invoice header, no default file name is set and the
                        // dialog opens with an empty name.
                        if (_myDataHandler.MyGAEB != null && _myDataHandler.MyGAEB.InvoiceHeader != null)
                        {
                            if (_myDataHandler.MyGAEB.InvoiceHeader.InvoiceTypeSpecified)
                            {
                                var strType = "";

                                orgInvoiceType = _myDataHandler.MyGAEB.InvoiceHeader.InvoiceType;

                                // Maps the invoice type to the German word used in the file name.
                                // Any type not listed leaves strType empty, which produces two
                                // spaces in the name, as in "Bau  03.x31".
                                if (_myDataHandler.MyGAEB.InvoiceHeader.InvoiceType == tgInvoiceHeaderInvoiceType.progress) strType = "Abschlag";
                                else if (_myDataHandler.MyGAEB.InvoiceHeader.InvoiceType == tgInvoiceHeaderInvoiceType.finalaccount) strType = "Schluss";
                                else if (_myDataHandler.MyGAEB.InvoiceHeader.InvoiceType == tgInvoiceHeaderInvoiceType.partfinalaccount) strType = "Teilschluss";
                                else if (_myDataHandler.MyGAEB.InvoiceHeader.InvoiceType == tgInvoiceHeaderInvoiceType.advancepayment) strType = "Vorauszahlung";
                                else if (_myDataHandler.MyGAEB.InvoiceHeader.InvoiceType == tgInvoiceHeaderInvoiceType.singleinvoice) strType = "Einzelrechnung";
                                else if (_myDataHandler.MyGAEB.InvoiceHeader.InvoiceType == tgInvoiceHeaderInvoiceType.proformainvoice) strType = "Prüfrechnung";

                                if (!string.IsNullOrEmpty(_myDataHandler.MyGAEB.InvoiceHeader.SequentialNo))
                                {
                                    orgSequentialNo = _myDataHandler.MyGAEB.InvoiceHeader.SequentialNo;

                                    int iLen = _myDataHandler.MyGAEB.InvoiceHeader.SequentialNo.Length;
                                    // Pads a one-character sequential number to two digits: "3"
                                    // becomes ("0"+"3").Substring(0,2) = "03". Longer values such
                                    // as "12" are used unchanged, so a progress invoice of "Bau"
                                    // with number 3 becomes "Bau Abschlag 03.x31".
                                    var numberOnlyString = iLen<2 ? ("0" + _myDataHandler.MyGAEB.InvoiceHeader.SequentialNo).Substring(0, 2) : _myDataHandler.MyGAEB.InvoiceHeader.SequentialNo;
                                    dlg.FileName = tempFileName + " " + strType + " " + numberOnlyString + ".x31";
                                }
                                else
                                {
                                    dlg.FileName = tempFileName + " " + strType + ".x31";
                                }
                            }
                            else
                            {
                                // must be Abschlagsrechnung
                                if (!string.IsNullOrEmpty(_myDataHandler.MyGAEB.InvoiceHeader.SequentialNo))
                                {
                                    int iLen = _myDataHandler.MyGAEB.InvoiceHeader.SequentialNo.Length;
                                    var numberOnlyString = iLen < 2 ? ("0" + _myDataHandler.MyGAEB.InvoiceHeader.SequentialNo).Substring(0, 2) : _myDataHandler.MyGAEB.InvoiceHeader.SequentialNo;
                                    dlg.FileName = tempFileName + " Abschlag  " + numberOnlyString + ".x31";
                                }
                                else
                                {
                                    dlg.FileName = tempFileName + " Abschlag " + ".x31";
                                }
                            }
                        }

                        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            if (_myDataHandler.MyGAEB.GaebFormatType == InfoClass.GAEBType.GAEB90)
                            {
                                // GAEB D86 Files writing is not yet implemented
                                const string caption = "Aufmaß speichern";
                                const string messageBoxText = "Aufmaß für GAEB 90 Dateien ist nicht implementiert";
                                System.Windows.MessageBox.Show(this, messageBoxText, caption);

                                return;
                            }

                            string errormessage = null;
                            // SaveX31ToFile reports problems through the ref errormessage. The
                            // message is shown whenever it is non-null, whether or not the save
                            // succeeded.
                            if (_myDataHandler.SaveX31ToFile(dlg.FileName, ref errormessage))
                            {
                                e.Handled = true;
                                // The invoice type and sequential number captured before the
                                // dialog are only restored after a successful save.
                                _myDataHandler.InvoiceType = orgInvoiceType;
                                _myDataHandler.SequentialNo = orgSequentialNo;
                            }

                            if (errormessage != null)
                            {
                                var caption = "Aufmaß speichern";
                                var messageBoxText = errormessage;
                                System.Windows.MessageBox.Show(this, messageBoxText, caption);
                            }
                        }
                    }
                    else
                    {
                        // Adjust the filters
                        if (_myDataHandler.MyGAEB.GaebFormatType == InfoClass.GAEBType.GAEB90)
                        {
                            dlg.Filter = "D84 GAEB 90 Angebot (*.d84)|*.d84";
                            dlg.FilterIndex = 1;
                        }
                        else
                        {
                            // The X84 filter order matters later. Index 1 means "with LV" and
                            // index 2 means "without LV"; index 3, the reduced bid, exists only
                            // when the Convert license adds it.
                            var Filter = "X84 GAEB XML Angebot inkl. LV (*.x84)|*.x84|X84 GAEB XML Angebot ohne LV (*.x84)|*.x84;*.xml";
                            if (WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.X84ContainsLV)
                            {
                                _myDataHandler.SaveDA84FileAsCompound = true;
                            }
                            else
                            {
                                _myDataHandler.SaveDA84FileAsCompound = false;
                            }

                            if (WinGAEBGlobals.CopyProtection.Convert)
                            {
                                Filter = Filter + "|X84 GAEB XML reduziertes Angebot (*.reduced.x84)|*.reduced.x84;*.x84";
                                // Multi-dotted extensions are enabled so that "*.reduced.x84" can
                                // be matched as a whole extension.
                                dlg.SupportMultiDottedExtensions = true;
                            }
                            dlg.Filter = Filter;
                            dlg.FilterIndex = _myDataHandler.SaveDA84FileAsCompound ? 1 : 2;
                        }

                        dlg.InitialDirectory = _myDataHandler.CurrentMainFileInfo.DirectoryName;
                        // The default name is the main file name without its extension. If an
                        // additional file is loaded, its base name replaces the main one.
                        dlg.FileName = _myDataHandler.CurrentMainFileInfo.Name.Substring(0, _myDataHandler.CurrentMainFileInfo.Name.Length - _myDataHandler.CurrentMainFileInfo.Extension.Length);
                        if (_myDataHandler.CurrentAdditionalFileInfo != null && !string.IsNullOrEmpty(_myDataHandler.CurrentMainFileInfo.Name))
                        {
                            dlg.FileName = _myDataHandler.CurrentAdditionalFileInfo.Name.Substring(0, _myDataHandler.CurrentAdditionalFileInfo.Name.Length - _myDataHandler.CurrentAdditionalFileInfo.Extension.Length);
                        }

                        // Check the BidComment fields
                        BidComSaveCheck();

                        // Check the Bidder Name
                        var emptyBiddername = BidderNameEmptyCheck();

                        var DlgOk = false;
                        if (emptyBiddername)
                        {
                            // Answering Yes opens the position editor through
                            // FirstOpenPosCommandHandler and skips the dialog entirely. The user
                            // has to start "save as" again afterwards.
                            if (MessageBox.Show("Der Bietername wurde nicht ausgefüllt. Möchten Sie ihn jetzt eingeben?", "Frage", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                            {
                                DlgOk = false;
                                var eta = new RoutedEventArgs();
                                FirstOpenPosCommandHandler(this, eta);
                            }
                            else
                            {
                                DlgOk = true;
                            }
                        }
                        else
                        {
                            DlgOk = true;
                        }

                        if (DlgOk)
                        {
                            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                if (_myDataHandler.MyGAEB.GaebFormatType == InfoClass.GAEBType.GAEB90)
                                {
                                    if (_myDataHandler.SaveD84ToFile(dlg.FileName))
                                    {
                                        e.Handled = true;
                                    }
                                }
                                else if (dlg.FilterIndex == 3)
                                {
                                    // X84reduced must use an empty Load Statistics
                                    var statistics = new LoadStatistics.LoadStatistics();
                                    if (_myDataHandler.SaveReducedX84ToFile(dlg.FileName, statistics))
                                    {
                                        e.Handled = true;
                                    }
                                }
                                else
                                {
                                    // Index 1 writes the bid including the LV, and index 2 writes
                                    // it without.
                                    var shouldContainLV = dlg.FilterIndex == 1 ? true : false;
                                    if (_myDataHandler.SaveX84ToFile(dlg.FileName, shouldContainLV, true))
                                    {
                                        e.Handled = true;
                                    }                                    
                                }
                            }
                        }

                        // If saving was successful
                        if (e.Handled)
                        {
                            var validationResult = MessageBox.Show("Soll das Angebot auf Vollständigkeit geprüft werden?", "Frage", MessageBoxButton.YesNo, MessageBoxImage.Question);

                            if (validationResult == MessageBoxResult.Yes)
                            {
                                BuildAndShowValidationProtokoll(true);
                            }
                        }
                    }

                    // Runs after both the X31 path and the bid path, including when the dialog was
                    // cancelled.
                    SetApplicationTitle();
                    LVView.FocusElement();
                }
                else
                {
                    StaticShowNeedsLicenseWindow(false, "Im Viewer-Modus können Sie keine Angebote speichern.");
                    e.Handled = true;
                }
            }
            catch (System.Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::SaveAsCommandHandler", ex);
            }
        }

        /// <summary>
        /// Enables "save as" when a file is open and either the external bid-write license is
        /// present without the FixedX84Name application argument, or an editable DA86 is loaded.
        /// This checks D84WriteAllowedExternal, while the handler itself checks D84WriteAllowed.
        /// </summary>
        void SaveAsCanExecuteHandler(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            if (_myDataHandler != null && _myDataHandler.IsFileOpen)
            {
                e.CanExecute = (WinGAEBGlobals.CopyProtection.D84WriteAllowedExternal && !WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.FixedX84Name)) || (WinGAEBGlobals.LoadingEditableDA86);
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Exports the given project as a DA83 file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SaveAsX83CommandHandler(object sender, RoutedEventArgs e)
        {
            // Exporting X83 needs the Plus license; without it only the Plus license window
            // appears.
            if (WinGAEBGlobals.CopyProtection.IsPlusLicense)
            {
                try
                {
                    string path = null;
                    System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();

                    dlg.Filter = "GAEB X83 Angebotsaufforderung (*.x83)|*.x83|Alle Dateien|*.*";
                    dlg.InitialDirectory = _myDataHandler.CurrentMainFileInfo.DirectoryName;
                    dlg.FileName = _myDataHandler.CurrentMainFileInfo.Name.Substring(0, _myDataHandler.CurrentMainFileInfo.Name.Length - _myDataHandler.CurrentMainFileInfo.Extension.Length);

                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // SaveX83ToFile is called with myXMLMode set to true, and on success the
                        // written file name is kept for the prompt.
                        if (_myDataHandler.SaveX83ToFile(dlg.FileName, myXMLMode: true))
                        {
                            e.Handled = true;
                            path = dlg.FileName;

                            // the current statistics should be discarded after saving
                            _loadStatistics = new LoadStatistics.LoadStatistics();
                        }
                    }

                    // Offer possibility to potentially open a new version the GAEB file if successful
                    if (!string.IsNullOrEmpty(path))
                    {
                        try
                        {
                            var caption = "Datei als GAEB X83 speichern";
                            var messageBoxText = string.Format("Soll die erzeugte Datei geöffnet werden?");
                            MessageBoxResult result = MessageBox.Show(this, messageBoxText, caption, MessageBoxButton.YesNo);
                            if (result == MessageBoxResult.Yes)
                            {
                                // The path is wrapped in quotes so that a path with spaces is
                                // passed as one argument.
                                StartAnotherInstance("\"" + path + "\"", createNewInstance: false);
                            }
                        }

                        catch (System.Exception ex)
                        {
                            // A failure while asking or starting the other instance is logged here
                            // and does not reach the outer catch, so LVView is still refocused.
                            WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "SaveAsReducedXMLCommandHandler", ex);
                        }
                    }

                    LVView.FocusElement();
                }
                catch (System.Exception ex)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::SaveAsX83CommandHandler", ex);
                }
            }
            else
            {
                ShowNeedsPlusLicenseWindow();
            }
        }

        /// <summary>
        /// For GAEB XML files for which IsDA8_1256_ is true, X83 export follows D84WriteAllowedRaw.
        /// Any GAEB 90 file is enabled, and all other files are disabled.
        /// </summary>
        void SaveAsX83CanExecuteHandler(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            if (_myDataHandler != null && _myDataHandler.IsFileOpen && _myDataHandler.MyGAEB != null)
            {
                if (_myDataHandler.MyGAEB.IsDA8_1256_() == true && _myDataHandler.MyGAEB.GaebFormatType == InfoClass.GAEBType.GAEBXML)
                {
                    e.CanExecute = WinGAEBGlobals.CopyProtection.D84WriteAllowedRaw;
                }
                else
                {
                    e.CanExecute = (_myDataHandler.MyGAEB.GaebFormatType == InfoClass.GAEBType.GAEB90);
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Exports the given project as a DA86 file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SaveAsX86CommandHandler(object sender, RoutedEventArgs e)
        {
            // X86 export needs both FixedAG and Validate. When either is off, the handler does
            // nothing at all: no message is shown and e stays unhandled.
            if (WinGAEBGlobals.CopyProtection.FixedAG && WinGAEBGlobals.CopyProtection.Validate)
            {
                try
                {
                    string path = null;
                    System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                    dlg.Filter = "GAEB X86 Auftrag (*.x86)|*.x86|Alle Dateien|*.*";
                    dlg.InitialDirectory = _myDataHandler.CurrentMainFileInfo.DirectoryName;
                    dlg.FileName = _myDataHandler.CurrentMainFileInfo.Name.Substring(0, _myDataHandler.CurrentMainFileInfo.Name.Length - _myDataHandler.CurrentMainFileInfo.Extension.Length);

                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Unlike the X83 and GAEB 90 exports, this passes the current
                        // _loadStatistics to the save and does not reset it afterwards.
                        if (_myDataHandler.SaveX86ToFile(dlg.FileName, _loadStatistics, myXMLMode: true))
                        {
                            e.Handled = true;
                            path = dlg.FileName;
                        }
                    }

                    // Offer possibility to potentially open a new version the GAEB file if successful
                    if (!string.IsNullOrEmpty(path))
                    {
                        try
                        {
                            var caption = "Datei als GAEB X86 speichern";
                            var messageBoxText = string.Format("Soll die erzeugte Datei geöffnet werden?");
                            MessageBoxResult result = MessageBox.Show(this, messageBoxText, caption, MessageBoxButton.YesNo);
                            if (result == MessageBoxResult.Yes)
                            {
                                StartAnotherInstance("\"" + path + "\"", createNewInstance: false);
                            }
                        }

                        catch (System.Exception ex)
                        {
                            WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "SaveAsReducedXMLCommandHandler", ex);
                        }
                    }

                    LVView.FocusElement();
                }
                catch (System.Exception ex)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::SaveAsX86CommandHandler", ex);
                }
            }
        }

        /// <summary>
        /// X86 export is offered only for a DA83 file that also has an additional file loaded, and
        /// only under the same two flags the command handler checks.
        /// </summary>
        void SaveAsX86CanExecuteHandler(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            if (_myDataHandler != null && _myDataHandler.IsFileOpen && _myDataHandler.MyGAEB != null)
            {
                if (_myDataHandler.MyGAEB.IsDA83() == true && !string.IsNullOrEmpty(_myDataHandler.CurrentAdditionalFile))
                {
                    e.CanExecute = (WinGAEBGlobals.CopyProtection.FixedAG && WinGAEBGlobals.CopyProtection.Validate);
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Exports the loaded data to GAEB 90
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SaveAsGAEB90CommandHandler(object sender, RoutedEventArgs e)
        {
            // Conversion to GAEB 90 needs the Convert license; without it the Plus license window
            // is shown.
            if (WinGAEBGlobals.CopyProtection.Convert)
            {
                try
                {
                    // CheckGaebXMLBoQBkdn is called again for each comparison. TooLong aborts,
                    // TooLongIndexOnly only warns that the index will be cut and then continues,
                    // and any other non-None result aborts.
                    if (_myDataHandler.CheckGaebXMLBoQBkdn() != WinGAEB.Import.OzMask.CompatibilityError.None)
                    {
                        // Either TooLong or TooLongIndexOnly
                        if (_myDataHandler.CheckGaebXMLBoQBkdn() == WinGAEB.Import.OzMask.CompatibilityError.TooLong)
                        {
                            // mask too long for conversion
                            MessageBox.Show("Die OZ-Maske ist für die Kovertierungt nach GAEB 90 zu lang. Eine Konvertierung ist nicht möglich", "Fehler beim Konvertieren", MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                        else if (_myDataHandler.CheckGaebXMLBoQBkdn() == WinGAEB.Import.OzMask.CompatibilityError.TooLongIndexOnly)
                        {
                            MessageBox.Show("Die OZ-Maske ist für die Kovertierungt nach GAEB 90 zu lang. Eine Konvertierung kann dazu führen, dass die Datei mit anderer GAEB-fähiger Software nicht verarbeitet werden kann. Der Index wird abgeschnitten.", "Problem beim Konvertieren", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        else
                        {
                            MessageBox.Show("Beim Überprüfen der OZ-Maske ist ein unbekanntes Problem aufgetreten. Eine Konvertierung ist nicht möglich", "Fehler beim Konvertieren", MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                    }

                    System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                    string path = null;
                    // Without an Award section no dialog opens and nothing is written.
                    if (_myDataHandler.MyGAEB.Award != null)
                    {
                        var sFilter = "GAEB D83 Angebotsaufforderung (*.d83)|*.d83|Alle Dateien|*.*";
                        // Picks the D8x filter from the award's DP value. The Z variants share the
                        // filter of their base type, and any DP value not listed keeps the D83
                        // default.
                        switch (_myDataHandler.MyGAEB.Award.DP)
                        {
                            case GaebXmlData.tgAwardDP.Item81:
                                sFilter = "GAEB D81 Leistungsbeschreibung (*.d81)|*.d81|Alle Dateien|*.*";
                                break;

                            case GaebXmlData.tgAwardDP.Item82:
                                sFilter = "GAEB D82 Kostenansatz (*.d82)|*.d82|Alle Dateien|*.*";
                                break;

                            case GaebXmlData.tgAwardDP.Item83:
                            case GaebXmlData.tgAwardDP.Item83Z:
                                sFilter = "GAEB D83 Angebotsaufforderung (*.d83)|*.d83|Alle Dateien|*.*";
                                break;

                            case GaebXmlData.tgAwardDP.Item85:
                                sFilter = "GAEB D85 Nebenangebot (*.d85)|*.d85|Alle Dateien|*.*";
                                break;

                            case GaebXmlData.tgAwardDP.Item86:
                            case GaebXmlData.tgAwardDP.Item86ZE:
                            case GaebXmlData.tgAwardDP.Item86ZR:
                                sFilter = "GAEB D86 Auftrag (*.d86)|*.d86|Alle Dateien|*.*";
                                break;
                        }

                        dlg.Filter = sFilter;
                        dlg.InitialDirectory = _myDataHandler.CurrentMainFileInfo.DirectoryName;
                        dlg.FileName = _myDataHandler.CurrentMainFileInfo.Name.Substring(0, _myDataHandler.CurrentMainFileInfo.Name.Length - _myDataHandler.CurrentMainFileInfo.Extension.Length);

                        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // SaveToGAEB90File receives this window as its second argument. Only a
                            // true result records the path and resets the statistics.
                            if (_myDataHandler.SaveToGAEB90File(dlg.FileName, this))
                            {
                                e.Handled = true;
                                path = dlg.FileName;

                                // the current statistics should be discarded after saving
                                _loadStatistics = new LoadStatistics.LoadStatistics();
                            }
                        }
                    }

                    // Offer possibility to potentially open a new version the GAEB file if successful
                    if (!string.IsNullOrEmpty(path))
                    {
                        try
                        {
                            var caption = "Datei als GAEB 90 speichern";
                            var messageBoxText = string.Format("Soll die erzeugte Datei geöffnet werden?");
                            MessageBoxResult result = MessageBox.Show(this, messageBoxText, caption, MessageBoxButton.YesNo);
                            if (result == MessageBoxResult.Yes)
                            {
                                StartAnotherInstance("\"" + path + "\"", createNewInstance: false);
                            }
                        }

                        catch (System.Exception ex)
                        {
                            WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "SaveAsReducedXMLCommandHandler", ex);
                        }
                    }

                    LVView.FocusElement();
                }
                catch (System.Exception ex)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::SaveAsX83CommandHandler", ex);
                }
            }
            else
            {
                ShowNeedsPlusLicenseWindow();
            }
        }

        /// <summary>
        /// GAEB 90 conversion is enabled for DA81, DA82, DA83 except DA83Z, DA85, and DA86 except
        /// DA86ZE and DA86ZR. It also requires that the loaded file is not GAEB 90 already.
        /// </summary>
        void SaveAsGAEB90CanExecuteHandler(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            if (_myDataHandler != null && _myDataHandler.IsFileOpen && _myDataHandler.MyGAEB != null)
            {
                var bIsX81X86 = _myDataHandler.MyGAEB.IsDA81() == true ||
                    _myDataHandler.MyGAEB.IsDA82() == true ||
                    (_myDataHandler.MyGAEB.IsDA83() == true && _myDataHandler.MyGAEB.IsDA83Z() != true) ||
                    _myDataHandler.MyGAEB.IsDA85() == true ||
                    (_myDataHandler.MyGAEB.IsDA86() == true && _myDataHandler.MyGAEB.IsDA86ZE() != true && _myDataHandler.MyGAEB.IsDA86ZR() != true);

                var bAllowX07Conversion = (_myDataHandler.MyGAEB.GaebFormatType != InfoClass.GAEBType.GAEB90);

                e.CanExecute = bIsX81X86 && bAllowX07Conversion;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Exports the loaded data as a reduced GAEB XML file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SaveAsReducedXMLCommandHandler(object sender, RoutedEventArgs e)
        {
            // Writes the loaded data as reduced GAEB XML. This needs the Convert license, like the
            // GAEB 90 conversion.
            if (WinGAEBGlobals.CopyProtection.Convert)
            {
                try
                {
                    string path = null;
                    System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                    // As with GAEB 90 conversion, a missing Award section means no dialog opens
                    // and nothing is saved.
                    if (_myDataHandler.MyGAEB.Award != null)
                    {
                        var sFilter = "GAEB X83 Angebotsaufforderung (*.x83)|*.x83|Alle Dateien|*.*";
                        // Same DP-to-filter mapping as the GAEB 90 export, but with X8x
                        // extensions.
                        switch (_myDataHandler.MyGAEB.Award.DP)
                        {
                            case GaebXmlData.tgAwardDP.Item81:
                                sFilter = "GAEB X81 Leistungsbeschreibung (*.x81)|*.x81|Alle Dateien|*.*";
                                break;

                            case GaebXmlData.tgAwardDP.Item82:
                                sFilter = "GAEB X82 Kostenansatz (*.x82)|*.x82|Alle Dateien|*.*";
                                break;

                            case GaebXmlData.tgAwardDP.Item83:
                            case GaebXmlData.tgAwardDP.Item83Z:
                                sFilter = "GAEB X83 Angebotsaufforderung (*.x83)|*.x83|Alle Dateien|*.*";
                                break;

                            case GaebXmlData.tgAwardDP.Item85:
                                sFilter = "GAEB X85 Nebenangebot (*.x85)|*.x85|Alle Dateien|*.*";
                                break;

                            case GaebXmlData.tgAwardDP.Item86:
                            case GaebXmlData.tgAwardDP.Item86ZE:
                            case GaebXmlData.tgAwardDP.Item86ZR:
                                sFilter = "GAEB X86 Auftrag (*.x86)|*.x86|Alle Dateien|*.*";
                                break;
                        }

                        dlg.Filter = sFilter;
                        dlg.InitialDirectory = _myDataHandler.CurrentMainFileInfo.DirectoryName;
                        // Appends ".reduced" to the base name, so the default for "Bau.x83" is
                        // "Bau.reduced".
                        dlg.FileName = _myDataHandler.CurrentMainFileInfo.Name.Substring(0, _myDataHandler.CurrentMainFileInfo.Name.Length - _myDataHandler.CurrentMainFileInfo.Extension.Length) + ".reduced";

                        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // reduced saving uses an empty statistics
                            _loadStatistics = new LoadStatistics.LoadStatistics();
                            if (_myDataHandler.SaveReducedXMLToFile(dlg.FileName, _loadStatistics, false))
                            {
                                e.Handled = true;
                                path = dlg.FileName;
                            }
                        }
                    }

                    // Offer possibility to potentially open a new version the GAEB file if successful
                    if (!string.IsNullOrEmpty(path))
                    {
                        try
                        {
                            var caption = "Reduzierte XML speichern";
                            var messageBoxText = string.Format("Soll die erzeugte Datei geöffnet werden?");
                            MessageBoxResult result = MessageBox.Show(this, messageBoxText, caption, MessageBoxButton.YesNo);
                            if (result == MessageBoxResult.Yes)
                            {
                                StartAnotherInstance("\"" + path + "\"", createNewInstance: false);
                            }
                        }

                        catch (System.Exception ex)
                        {
                            WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "SaveAsReducedXMLCommandHandler", ex);
                        }
                    }

                    LVView.FocusElement();
                }
                catch (System.Exception ex)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::SaveAsReducedXMLCommandHandler", ex);
                }
            }
            else
            {
                ShowNeedsPlusLicenseWindow();
            }
        }

        /// <summary>
        /// Shows the modal license box. A null specificMessage selects the default text, and either
        /// text gets the website line appended.
        /// </summary>
        void ShowNeedsLicenseWindow(string specificMessage = null)
        {
            CustMsgbox cmdBox = new CustMsgbox();
            cmdBox.Owner = this;

            if (specificMessage == null)
            {
                cmdBox.MessageboxText = "Für diese Funktion benötigen Sie eine Lizenz.";
            }
            else
            {
                cmdBox.MessageboxText = specificMessage;
            }           

            cmdBox.MessageboxText = cmdBox.MessageboxText + "\nFür weitere Informationen besuchen Sie unsere Website:";
            cmdBox.MessageboxTitle = "Lizenz erforderlich";
            // Only the second button, labelled "Ok", is visible, next to the hyperlink. The first
            // button is hidden and has empty text.
            cmdBox.btn1Text = "";
            cmdBox.btn2Text = "Ok";
            cmdBox.HyperlinkVisible = true;
            cmdBox.btn1Visible = false;
            cmdBox.btn2Visible = true;
            cmdBox.ShowDialog();
        }

        /// <summary>
        /// Same box as ShowNeedsLicenseWindow, but with fixed Plus-license text and title and no
        /// custom message.
        /// </summary>
        void ShowNeedsPlusLicenseWindow()
        {
            CustMsgbox cmdBox = new CustMsgbox();
            cmdBox.Owner = this;

            cmdBox.MessageboxText = "Für diese Funktion benötigen Sie eine \"Plus\"-Lizenz.";
            cmdBox.MessageboxText = cmdBox.MessageboxText + "\nFür weitere Informationen besuchen Sie unsere Website:";
            cmdBox.MessageboxTitle = "Plus Lizenz erforderlich";
            cmdBox.btn1Text = "";
            cmdBox.btn2Text = "Ok";
            cmdBox.HyperlinkVisible = true;
            cmdBox.btn1Visible = false;
            cmdBox.btn2Visible = true;
            cmdBox.ShowDialog();
        }

        /// <summary>
        /// Lets code without a reference to the main window show the license boxes. If several main
        /// windows are open, the last one in App.Current.Windows is used; if there is none, nothing
        /// is shown. With bPlus set, specificMessage is ignored.
        /// </summary>
        static public void StaticShowNeedsLicenseWindow(bool bPlus, string specificMessage = null)
        {
            Window foundWindow = null;
            foreach (Window window in App.Current.Windows)
            {
                if (window is WinGAEBMainWindow)
                {
                    foundWindow = window;
                }
            }

            var mainWindow = foundWindow as WinGAEBMainWindow;
            if (mainWindow != null)
            {
                if (bPlus)
                {
                    mainWindow.ShowNeedsPlusLicenseWindow();
                }
                else
                {
                    mainWindow.ShowNeedsLicenseWindow(specificMessage);
                }
            }
        }

        /// <summary>
        /// Reduced XML uses the same set of file types as the GAEB 90 conversion, but it does not
        /// exclude files that are already GAEB 90.
        /// </summary>
        void SaveAsReducedXMLCanExecuteHandler(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            if (_myDataHandler != null && _myDataHandler.IsFileOpen && _myDataHandler.MyGAEB != null)
            {
                // Should be available if loaded file is x81 ... x86 file
                var bIsX81X86 = _myDataHandler.MyGAEB.IsDA81() == true || _myDataHandler.MyGAEB.IsDA82() == true ||
                    (_myDataHandler.MyGAEB.IsDA83() == true && _myDataHandler.MyGAEB.IsDA83Z() != true) ||
                    _myDataHandler.MyGAEB.IsDA85() == true || 
                    (_myDataHandler.MyGAEB.IsDA86() == true && _myDataHandler.MyGAEB.IsDA86ZE() != true && _myDataHandler.MyGAEB.IsDA86ZR() != true);

                e.CanExecute = bIsX81X86;
            }
            else
            {
                e.CanExecute = false;
            }
        }
        #endregion
    }
}
