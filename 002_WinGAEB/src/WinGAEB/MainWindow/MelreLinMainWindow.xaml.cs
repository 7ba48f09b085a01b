/*
 * Handles the main window's ribbon commands: each action is paired with a CanExecute handler that
 * enables it only when the open file, the loaded DA86 mode and the copy-protection flags allow it.
 * The detail-visibility commands edit the flag sets in _currentVisibilityCache and then apply them
 * through UpdateVisibilitiesFromCache. The bill commands work on _myDataHandler's loaded GAEB
 * data: they start an invoice period, reset quantities or save an X86 bill. Validation sets
 * _validationWithAdditionalFile, starts a second instance of the program to write an HTML protocol
 * into the temp folder, and shows it in one reused ValidationWindow whose anchor clicks jump back
 * to positions in the list view.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.ComponentModel;
using WinGAEB.Settings;
using System.IO;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Diagnostics;
using mshtml;
using System.Reflection;
using System.Windows.Input;
using WinGAEB.CopyProtection;
using WinGAEB.Invoice;
using WinGAEB.LoadStatistics;
using System.Windows;
using static WinGAEB.InfoClass;
using WinGAEB.Controls;
using WinGAEB.Tools;

namespace WinGAEB
{
    public partial class WinGAEBMainWindow : RibbonWindow, INotifyPropertyChanged
    {
        #region simple command handlers
        /// <summary>
        /// Switches the list view from outline to full detail: CompleteText is added and
        /// OutlineText removed together, so only one text mode is active at a time. Most other
        /// flags are added unconditionally. VatControl is added only while the VAT button is
        /// enabled, and the empty bidder comment only when the license allows bidder comments.
        /// Flags already in the cache but not touched here stay as they were.
        /// </summary>
        private void ShowAllPosDetailsCommandHandler(object sender, RoutedEventArgs e)
        {
            // Works on local copies because AddFlag and RemoveFlag take the flags by ref. The
            // copies are written back and applied only at the end.
            MarkupElementType markupElementType = _currentVisibilityCache.MarkupElementType;
            EditableMarkupElementType editableMarkupElementType = _currentVisibilityCache.EditableMarkupElementType;
            MarkupElement.AddFlag(MarkupElementType.CompleteText, ref markupElementType);
            MarkupElement.AddFlag(EditableMarkupElementType.EmptyBidderComplement, ref editableMarkupElementType);
            MarkupElement.AddFlag(EditableMarkupElementType.FilledBidderComplement, ref editableMarkupElementType);
            MarkupElement.RemoveFlag(MarkupElementType.OutlineText, ref markupElementType);
            MarkupElement.AddFlag(MarkupElementType.UPCompX, ref markupElementType);
            MarkupElement.AddFlag(MarkupElementType.ItemType, ref markupElementType);
            MarkupElement.AddFlag(MarkupElementType.CtlgNo, ref markupElementType);
            MarkupElement.AddFlag(MarkupElementType.OutlineTextMulti, ref markupElementType);
            MarkupElement.AddFlag(EditableMarkupElementType.EmptyDiscount, ref editableMarkupElementType);
            if (VatBtn.IsEnabled)
            {
                MarkupElement.AddFlag(MarkupElementType.VatControl, ref markupElementType);
            }
            MarkupElement.AddFlag(MarkupElementType.QtySplit, ref markupElementType);
            if (WinGAEBGlobals.CopyProtection.BidderCommentAllowed)
            {
                MarkupElement.AddFlag(EditableMarkupElementType.EmptyBidderComment, ref editableMarkupElementType);
            }
            // Both flag sets are stored before UpdateVisibilitiesFromCache runs, so the view
            // update reads a consistent pair.
            _currentVisibilityCache.MarkupElementType = markupElementType;
            _currentVisibilityCache.EditableMarkupElementType = editableMarkupElementType;
            UpdateVisibilitiesFromCache();
        }

        /// <summary>
        /// Enabled only while a file is open and the end-compilation toggle is not checked. Any
        /// exception while reading that state disables the command instead of propagating.
        /// </summary>
        private void ShowAllPosDetailsCommandCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                if (_myDataHandler != null && _myDataHandler.IsFileOpen)
                {
                    bool? isChecked = EndCompilationBtn.IsChecked;
                    // For a nullable bool this condition is true only when IsChecked is exactly
                    // true; false and null both enable the command.
                    if ((isChecked.GetValueOrDefault() && isChecked.HasValue))
                    {
                        e.CanExecute = false;
                    }
                    else
                    {
                        e.CanExecute = true;
                    }
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            catch
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Reverses ShowAllPosDetailsCommandHandler: full text is dropped and OutlineText added
        /// back. The bidder complement flags are kept unless the bidder-data toggle is definitely
        /// unchecked.
        /// </summary>
        private void HideAllPosDetailsCommandHandler(object sender, RoutedEventArgs e)
        {
            MarkupElementType markupElementType = _currentVisibilityCache.MarkupElementType;
            EditableMarkupElementType editableMarkupElementType = _currentVisibilityCache.EditableMarkupElementType;
            MarkupElement.RemoveFlag(MarkupElementType.CompleteText, ref markupElementType);
            bool? isChecked = BidderDataIndexBtn.IsChecked;
            // Only an explicit false removes the bidder complements; a checked or indeterminate
            // (null) toggle leaves them visible.
            if (!isChecked.GetValueOrDefault() && isChecked.HasValue)
            {
                //Bieterdaten
                MarkupElement.RemoveFlag(EditableMarkupElementType.EmptyBidderComplement, ref editableMarkupElementType);
                MarkupElement.RemoveFlag(EditableMarkupElementType.FilledBidderComplement, ref editableMarkupElementType);
            }
            MarkupElement.AddFlag(MarkupElementType.OutlineText, ref markupElementType);
            MarkupElement.RemoveFlag(MarkupElementType.UPCompX, ref markupElementType);
            MarkupElement.RemoveFlag(MarkupElementType.ItemType, ref markupElementType);
            MarkupElement.RemoveFlag(MarkupElementType.CtlgNo, ref markupElementType);
            MarkupElement.RemoveFlag(MarkupElementType.OutlineTextMulti, ref markupElementType);
            MarkupElement.RemoveFlag(EditableMarkupElementType.EmptyDiscount, ref editableMarkupElementType);
            // VatControl is removed whether or not the VAT button is enabled, so hiding always
            // clears it.
            MarkupElement.RemoveFlag(MarkupElementType.VatControl, ref markupElementType);
            MarkupElement.RemoveFlag(MarkupElementType.QtySplit, ref markupElementType);
            // EmptyBidderComment is only removed when bidder comments are licensed; without that
            // license the flag keeps its cached value.
            if (WinGAEBGlobals.CopyProtection.BidderCommentAllowed)
            {
                MarkupElement.RemoveFlag(EditableMarkupElementType.EmptyBidderComment, ref editableMarkupElementType);
            }
            _currentVisibilityCache.MarkupElementType = markupElementType;
            _currentVisibilityCache.EditableMarkupElementType = editableMarkupElementType;
            UpdateVisibilitiesFromCache();
        }

        /// <summary>
        /// Same rule as the show command: an open file and an unchecked end-compilation toggle,
        /// with exceptions treated as disabled.
        /// </summary>
        private void HideAllPosDetailsCommandCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                if (_myDataHandler != null && _myDataHandler.IsFileOpen)
                {
                    bool? isChecked = EndCompilationBtn.IsChecked;
                    if ((isChecked.GetValueOrDefault() && isChecked.HasValue))
                    {
                        e.CanExecute = false;
                    }
                    else
                    {
                        e.CanExecute = true;
                    }
                }
                else
                {
                    e.CanExecute = false;
                }
            }
            catch
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Opens the license dialog on a copy of _Licenses, so cancelling leaves the in-memory keys
        /// untouched. On OK it rebuilds both _Licenses and the stored license list from the dialog
        /// and keeps each key's existing CTR address. An unsalted selected key becomes the active
        /// key and is saved. The start view is refreshed afterwards, whatever the dialog result.
        /// </summary>
        private void RegisterCommandHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CopyProtectionWindow copyProtectionWindow = new CopyProtectionWindow();
                copyProtectionWindow.Owner = this;
                copyProtectionWindow.LicenseKeys = LicenseKey.CopyObservableCollection(_Licenses);
                bool? dialogResult = copyProtectionWindow.ShowDialog();
                if ((dialogResult.GetValueOrDefault() && dialogResult.HasValue))
                {
                    // The key selected in the dialog's list becomes the active key. Later steps
                    // compare stored keys against it and decide from its Salted flag whether to
                    // persist it.
                    _activeLicenseKey = (LicenseKey)copyProtectionWindow.LicenseKeysList.SelectedItem;
                    // Indexes the current stored keys by their key string before the settings list
                    // is cleared, so CTR data can be carried over to the rebuilt entries. A key
                    // string stored twice makes Add throw; the outer catch logs it and the
                    // settings are left as they were.
                    Dictionary<string, LicenseString> dictionary = new Dictionary<string, LicenseString>();
                    foreach (LicenseString licenseKey in WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.LicenseKeys)
                    {
                        dictionary.Add(licenseKey.LicenseKey, new LicenseString(licenseKey));
                    }
                    WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.LicenseKeys.Clear();
                    _Licenses.Clear();
                    foreach (LicenseKey item in copyProtectionWindow.LicenseKeys)
                    {
                        _Licenses.Add(item);
                        // Salted keys and keys that came from the command line go into _Licenses
                        // only and are never written to the stored settings.
                        if (!item.Salted && !item.CommandLineKey)
                        {
                            LicenseString licenseString = new LicenseString();
                            licenseString.LicenseKey = item.ToString();
                            if (dictionary.ContainsKey(licenseString.LicenseKey))
                            {
                                if (dictionary[licenseString.LicenseKey].CTR != null)
                                {
                                    // A new CTRAddress is built from the old entry's CTR rather
                                    // than sharing that reference between the old and the new
                                    // LicenseString.
                                    licenseString.CTR = new CTRAddress(dictionary[licenseString.LicenseKey].CTR);
                                }
                                // When the re-stored key is the active one, its CTR also becomes
                                // the application-wide CTR setting.
                                if (licenseString.LicenseKey == _activeLicenseKey.Key && dictionary[licenseString.LicenseKey].CTR != null)
                                {
                                    WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.CTR = new CTRAddress(dictionary[licenseString.LicenseKey].CTR);
                                }
                            }
                            WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.LicenseKeys.Add(licenseString);
                        }
                    }
                    // A salted active key is still used for this dialog's selection but is not
                    // persisted. Viewer-only mode is left on and the stored active key is
                    // unchanged.
                    if (_activeLicenseKey != null && !_activeLicenseKey.Salted)
                    {
                        WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.IsViewerOnly = false;
                        WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.ActiveLicenseKey = new LicenseString();
                        WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.ActiveLicenseKey.LicenseKey = _activeLicenseKey.Key;
                        // Settings are saved before CurrentKey is switched, so the persisted
                        // active key matches what the UI shows next.
                        WinGAEBGlobals.SettingsManager.SaveApplicationSettings();
                        WinGAEBGlobals.CopyProtection.CurrentKey = _activeLicenseKey;
                        ActiveLicenseTB.Text = _activeLicenseKey.AGANIdentifier;
                    }
                    // The start page shows whatever CurrentKey holds afterwards, which is the
                    // previous key if the selection was salted.
                    StartPage_LicenseType.Text = WinGAEBGlobals.CopyProtection.CurrentKey.LicenseName;
                    StartPage_LicenseOwner.Text = WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier;
                }
                // With nothing loaded, the start page is chosen: the no-license variant appears
                // only if no keys are stored and the app is still viewer-only. Otherwise focus
                // goes back to the list view.
                if (WinGAEBGlobals.CurrentState == WinGAEBGlobals.ApplicationState.nostatus)
                {
                    if (WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.LicenseKeys.Count == 0 && WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.IsViewerOnly)
                    {
                        SetView(Views.StartViewNoLicense);
                    }
                    else
                    {
                        SetView(Views.StartView);
                    }
                }
                else
                {
                    LVView.FocusElement();
                }
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "WinGAEBMainWindow::RegisterCommandHandler", ex);
            }
        }

        private void RegisterCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void AboutCommandHandler(object sender, RoutedEventArgs e)
        {
            // The version comes from the executing assembly and the build date is formatted as a
            // short date in the current culture.
            new About
            {
                Owner = this,
                Version = Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                BuildDate = WinGAEBGlobals.GetAssemblyBuildDate().ToShortDateString()
            }.ShowDialog();
            LVView.FocusElement();
        }

        private void SettingsCommandHandler(object sender, RoutedEventArgs e)
        {
            // The settings dialog edits the shared SettingsManager directly through its
            // DataContext. After it closes, the VAT rates are reloaded and the list view's cache
            // is invalidated so changed settings are rendered.
            new Settings.SettingsWindow
            {
                Owner = this,
                DataContext = WinGAEBGlobals.SettingsManager
            }.ShowDialog();
            UpdateVATs();
            LVView.InvalidateCache();
            LVView.FocusElement();
        }

        /// <summary>
        /// Expects the sender to be a TextBlock whose DataContext is a RecentDocument; any other
        /// sender makes the cast throw.
        /// </summary>
        private void RecentDocumentHandler(object sender, RoutedEventArgs e)
        {
            TextBlock textBlock = (TextBlock)sender;
            OpenFile(((RecentDocument)textBlock.DataContext).DocumentPath);
        }

        private void GotoPreviousContentBlockCommandHandler(object sender, RoutedEventArgs e)
        {
            // Does nothing without an open file; the false argument is passed through to the list
            // view's block navigation unchanged.
            if (_myDataHandler != null && _myDataHandler.IsFileOpen)
            {
                LVView.GotoPreviousSelectableBlock(false);
            }
        }

        /// <summary>
        /// Starts a new billing period on an opened DA86 award file. Files carrying the X86 bill
        /// marker are refused with a message. OpenDA86FileForEditing decides the path: true starts
        /// the invoice dialog directly, false first asks the user, and null starts nothing.
        /// Afterwards the user may be asked whether to reset the awarded quantities.
        /// </summary>
        private void EditBillCommandHandler(object sender, RoutedEventArgs e)
        {
            if (_myDataHandler != null)
            {
                if (_myDataHandler.CurrentMainFile != null)
                {
                    if (_myDataHandler.MyGAEB != null && _myDataHandler.MyGAEB.ContainsX86BillMarker())
                    {
                        string messageBoxText = "Dies ist ein melrelin xml Abrechnungs-LV und kann nicht weiter bearbeitet werden.";
                        messageBoxText += "\r\nZur Bearbeitung öffnen Sie bitte das ursprüngliche Auftrags-LV (X86),";
                        messageBoxText += "\r\nggf. zusammen mit der dazugehörigen Aufmaßdatei (.xam)";
                        MessageBox.Show(this, messageBoxText, "Bearbeiten nicht möglich", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
                    // Set when the user has already answered the "new period" question, so the
                    // later zero-quantities question is skipped for that path.
                    bool zeroQuantitiesConfirmationAlreadyAnswered = false;
                    bool? wasDA86 = OpenDA86FileForEditing(_myDataHandler.CurrentMainFile);
                    MessageBoxResult? result = null;
                    bool startBill = false;
                    // A null result means neither branch runs: no invoice dialog is shown, but the
                    // zero-quantities question below can still be asked.
                    if (wasDA86.HasValue)
                    {
                        if (wasDA86.GetValueOrDefault() && wasDA86.HasValue)
                        {
                            startBill = true;
                        }
                        else
                        {
                            zeroQuantitiesConfirmationAlreadyAnswered = true;
                            string messageBoxText = string.Format("Möchten Sie auf Basis der erfassten Daten einen neuen Abrechnungszeitraum beginnen?");
                            result = MessageBox.Show(this, messageBoxText, "Ladevorgang", MessageBoxButton.YesNo);
                            if (result.GetValueOrDefault() == MessageBoxResult.Yes && result.HasValue)
                            {
                                startBill = true;
                            }
                            else
                            {
                                startBill = false;
                            }
                        }
                    }
                    if (startBill)
                    {
                        // The user's Yes/No answer, or null when the file went straight to
                        // billing, is passed on to the invoice dialog.
                        bool? showResult = ShowInvoiceDialog(false, result);
                        if (showResult.GetValueOrDefault() && showResult.HasValue)
                        {
                            LoadStatistics.LoadStatistics loadStatistics = new LoadStatistics.LoadStatistics();
                            // When the invoice dialog is confirmed, the data context is rebuilt
                            // from the same main file with the loaded type set to xam.
                            // SetUIAfterOpen then refreshes the window for that state.
                            _myDataHandler.UpdateDataContext(loadStatistics, _myDataHandler.CurrentMainFile, _myDataHandler.MyGAEB.MainFileType, FileLoadedType.xam, _myDataHandler.MyGAEB.GaebFormatType);
                            SetUIAfterOpen();
                        }
                    }
                    try
                    {
                        // Asked only if the new-period question was not shown and there is a VAT
                        // rate center to reset. Answering No keeps the awarded quantities as
                        // defaults for the bill quantities.
                        if (!zeroQuantitiesConfirmationAlreadyAnswered && _myDataHandler.DataContext != null && _myDataHandler.DataContext.VatRateCenter != null && MessageBox.Show(this, "Sollen die beauftragten Mengen zurückgesetzt werden? Wenn Sie auf <Nein> klicken, bleiben diese als Vorbelegung für die Abrechnungsmengen erhalten. Sie können die Mengen auch später jederzeit über <Mengen \"nullen\"> zurücksetzen", "Frage", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            _myDataHandler.DataContext.VatRateCenter.ZeroQuantities();
                        }
                    }
                    catch (Exception ex)
                    {
                        WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::ZeroBillCommandHandler", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Enabled only for DA86 files that are not yet loaded in editable DA86 mode, and then only
        /// if the license allows quantity capture.
        /// </summary>
        private void EditBillCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_myDataHandler != null)
            {
                if (_myDataHandler.MyGAEB != null)
                {
                    bool? isA86 = _myDataHandler.MyGAEB.IsDA86();
                    if (isA86.HasValue && isA86.GetValueOrDefault() && !WinGAEBGlobals.LoadingEditableDA86)
                    {
                        e.CanExecute = WinGAEBGlobals.CopyProtection.QtyCapture;
                        return;
                    }
                }
            }
            e.CanExecute = false;
        }

        /// <summary>
        /// Clears all quantities and captured measurement texts after a confirmation, then opens
        /// the invoice dialog in edit mode on the current data. _myDataHandler is not null-checked
        /// here; the CanExecute handler only enables this in editable DA86 mode.
        /// </summary>
        private void ZeroBillCommandHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_myDataHandler.DataContext != null && _myDataHandler.DataContext.VatRateCenter != null)
                {
                    if (MessageBox.Show(this, "Sollen alle Mengen und ggf. erfasste Messtexte jetzt gelöscht werden?", "Frage", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        _myDataHandler.DataContext.VatRateCenter.ZeroQuantities();
                        new InvoiceData
                        {
                            Owner = this,
                            Icon = Icon,
                            InvoiceDialogType = DialogTypeEnum.EditInvoice,
                            MyData = _myDataHandler.MyGAEB
                        }.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::ZeroBillCommandHandler", ex);
            }
        }

        /// <summary>
        /// This and the following CanExecute handlers share one rule: enabled only when the loaded
        /// file is DA86 and it is open in editable DA86 mode.
        /// </summary>
        private void ZeroBillCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_myDataHandler != null)
            {
                if (_myDataHandler.MyGAEB != null)
                {
                    bool? isA86 = _myDataHandler.MyGAEB.IsDA86();
                    if (isA86.HasValue && isA86.GetValueOrDefault() && WinGAEBGlobals.LoadingEditableDA86)
                    {
                        e.CanExecute = true;
                        return;
                    }
                }
            }
            e.CanExecute = false;
        }

        /// <summary>
        /// Loading an allowance reuses the additional-offer loading path unchanged.
        /// </summary>
        private void LoadAllowanceCommandHandler(object sender, RoutedEventArgs e)
        {
            LoadAdditionalOfferCommandHandler(sender, e);
        }

        private void LoadAllowanceCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_myDataHandler != null)
            {
                if (_myDataHandler.MyGAEB != null)
                {
                    bool? isA86 = _myDataHandler.MyGAEB.IsDA86();
                    if (isA86.HasValue && isA86.GetValueOrDefault() && WinGAEBGlobals.LoadingEditableDA86)
                    {
                        e.CanExecute = true;
                        return;
                    }
                }
            }
            e.CanExecute = false;
        }

        /// <summary>
        /// Saving an allowance is the same as the normal save command.
        /// </summary>
        private void SaveAllowanceCommandHandler(object sender, RoutedEventArgs e)
        {
            SaveCommandHandler(sender, e);
        }

        private void SaveAllowanceCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_myDataHandler != null)
            {
                if (_myDataHandler.MyGAEB != null)
                {
                    bool? isA86 = _myDataHandler.MyGAEB.IsDA86();
                    if (isA86.HasValue && isA86.GetValueOrDefault() && WinGAEBGlobals.LoadingEditableDA86)
                    {
                        e.CanExecute = true;
                        return;
                    }
                }
            }
            e.CanExecute = false;
        }

        /// <summary>
        /// Saves the edited DA86 data as an X86 bill under a suggested name, then offers to open
        /// the saved file in another instance. The open prompt runs outside the first try block, so
        /// it is only shown after a successful save, and its own failures are logged separately.
        /// </summary>
        private void SaveX86BillCommandHandler(object sender, RoutedEventArgs e)
        {
            // Stays null unless SaveX86ToFile reports success, which is what gates the prompt at
            // the end.
            string outFileNameIfSaved = null;
            try
            {
                var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                bool? isA86 = _myDataHandler.MyGAEB.IsDA86();
                // For files that are not DA86, nothing is saved; only the title refresh and
                // refocus below run.
                if (isA86.HasValue && isA86.GetValueOrDefault())
                {
                    if (_myDataHandler.MyGAEB.GaebFormatType == GAEBType.GAEB90)
                    {
                        string caption = "Abrechnung speichern";
                        string text = "Abrechnung für GAEB 90 Dateien ist nicht implementiert";
                        MessageBox.Show(this, text, caption);
                        return;
                    }
                    saveFileDialog.Filter = "X86 GAEB XML Abrechnungs-LV (*.x86)|*.x86";
                    saveFileDialog.InitialDirectory = _myDataHandler.CurrentMainFileInfo.DirectoryName;
                    // The base name is the main file name without its extension, for example
                    // "Road.x86" gives "Road".
                    string baseName = _myDataHandler.CurrentMainFileInfo.Name.Substring(0, _myDataHandler.CurrentMainFileInfo.Name.Length - _myDataHandler.CurrentMainFileInfo.Extension.Length);
                    // The " AR" marker is put before the original extension, so the suggestion
                    // ends in " AR.x86" for an x86 main file.
                    string fileExt = " AR" + _myDataHandler.CurrentMainFileInfo.Extension;
                    string fileName;
                    // Builds the suggested name from the invoice header. A specified type adds its
                    // German word, and a sequence number is appended. Without a type the word
                    // "Abschlag" is used. A specified type not in this list leaves the word empty,
                    // which leaves two spaces in the name.
                    if (_myDataHandler.MyGAEB.InvoiceHeader.InvoiceTypeSpecified)
                    {
                        string invoiceTypeName = "";
                        if (_myDataHandler.MyGAEB.InvoiceHeader.InvoiceType == tgInvoiceHeaderInvoiceType.partinvoice)
                        {
                            invoiceTypeName = "Abschlag";
                        }
                        else if (_myDataHandler.MyGAEB.InvoiceHeader.InvoiceType == tgInvoiceHeaderInvoiceType.finalaccount)
                        {
                            invoiceTypeName = "Schluss";
                        }
                        else if (_myDataHandler.MyGAEB.InvoiceHeader.InvoiceType == tgInvoiceHeaderInvoiceType.partfinalaccount)
                        {
                            invoiceTypeName = "Teilschluss";
                        }
                        else if (_myDataHandler.MyGAEB.InvoiceHeader.InvoiceType == tgInvoiceHeaderInvoiceType.advancepayment)
                        {
                            invoiceTypeName = "Vorauszahlung";
                        }
                        else if (_myDataHandler.MyGAEB.InvoiceHeader.InvoiceType == tgInvoiceHeaderInvoiceType.singleinvoice)
                        {
                            invoiceTypeName = "Einzelrechnung";
                        }
                        else if (_myDataHandler.MyGAEB.InvoiceHeader.InvoiceType == tgInvoiceHeaderInvoiceType.proformainvoice)
                        {
                            invoiceTypeName = "Prüfrechnung";
                        }
                        if (!string.IsNullOrEmpty(_myDataHandler.MyGAEB.InvoiceHeader.SequentialNo))
                        {
                            int index = _myDataHandler.MyGAEB.InvoiceHeader.SequentialNo.Length;
                            // Single-character numbers are padded to two digits, for example "3"
                            // becomes "03"; longer numbers are kept as they are. An empty number
                            // cannot reach here because of the IsNullOrEmpty check. With a part
                            // invoice this gives "Road Abschlag 03 AR.x86".
                            string invoiceNo = (index < 2 ? ("0" + _myDataHandler.MyGAEB.InvoiceHeader.SequentialNo).Substring(0, 2) : _myDataHandler.MyGAEB.InvoiceHeader.SequentialNo);
                            fileName = baseName + " " + invoiceTypeName + " " + invoiceNo + fileExt;
                        }
                        else
                        {
                            fileName = baseName + " " + invoiceTypeName + fileExt;
                        }
                    }
                    else if (!string.IsNullOrEmpty(_myDataHandler.MyGAEB.InvoiceHeader.SequentialNo))
                    {
                        int index = _myDataHandler.MyGAEB.InvoiceHeader.SequentialNo.Length;
                        string invoiceNo = (index < 2 ? ("0" + _myDataHandler.MyGAEB.InvoiceHeader.SequentialNo).Substring(0, 2) : _myDataHandler.MyGAEB.InvoiceHeader.SequentialNo);
                        fileName = baseName + " Abschlag " + invoiceNo + fileExt;
                    }
                    else
                    {
                        fileName = baseName + " Abschlag" + fileExt;
                    }
                    saveFileDialog.FileName = fileName;

                    if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        if (_myDataHandler.MyGAEB.GaebFormatType == GAEBType.GAEB90)
                        {
                            string caption = "Aufmaß speichern";
                            string text = "Aufmaß für GAEB 90 Dateien ist nicht implementiert";
                            MessageBox.Show(this, text, caption);
                            return;
                        }
                        // e.Handled is set only on a successful save, which callers of this
                        // handler can read as the outcome.
                        if (_myDataHandler.SaveX86ToFile(saveFileDialog.FileName, _loadStatistics, false))
                        {
                            e.Handled = true;
                            outFileNameIfSaved = saveFileDialog.FileName;
                        }
                    }
                }
                SetApplicationTitle();
                LVView.FocusElement();
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::SaveX86BillCommandHandler", ex);
            }
            if (!string.IsNullOrEmpty(outFileNameIfSaved))
            {
                try
                {
                    string caption = "Abrechnung speichern";
                    string text = string.Format("Soll das Abrechnungs-LV \"{0}\" geöffnet werden?", outFileNameIfSaved);
                    MessageBoxResult result = MessageBox.Show(this, text, caption, MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        // The path is quoted so names with spaces, which the suggested names
                        // always contain, arrive as one argument.
                        StartAnotherInstance("\"" + outFileNameIfSaved + "\"");
                    }
                }
                catch (Exception ex)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "SaveX86BillCommandHandler", ex);
                }
            }
        }

        private void SaveX86BillCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_myDataHandler != null)
            {
                if (_myDataHandler.MyGAEB != null)
                {
                    bool? isA86 = _myDataHandler.MyGAEB.IsDA86();
                    if (isA86.HasValue && isA86.GetValueOrDefault() && WinGAEBGlobals.LoadingEditableDA86)
                    {
                        e.CanExecute = true;
                        return;
                    }
                }
            }
            e.CanExecute = false;
        }

        /// <summary>
        /// Passes the text box's current text to the bound element's edit function, for example to
        /// evaluate a formula. The event is marked handled for any ExtendedTextBox source, even if
        /// its DataContext is not a BidirectionalMarkupElement.
        /// </summary>
        public void CalculateFormulaCommandHandler(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is ExtendedTextBox textBox)
            {
                e.Handled = true;
                string text = textBox.Text;
                if (textBox.DataContext is BidirectionalMarkupElement markupElement)
                {
                    markupElement.FunctionToCallOnEdit(text);
                }
            }
        }

        public void CalculateFormulaCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_myDataHandler != null)
            {
                if (_myDataHandler.MyGAEB != null)
                {
                    bool? isA86 = _myDataHandler.MyGAEB.IsDA86();
                    if (isA86.HasValue && isA86.GetValueOrDefault() && WinGAEBGlobals.LoadingEditableDA86)
                    {
                        e.CanExecute = true;
                        return;
                    }
                }
            }
            e.CanExecute = false;
        }

        /// <summary>
        /// Saves the current DA83 file as XML with a license derived from the active key and made
        /// specific to this file. The description is the project name directly followed by the LV
        /// name, or by the LV label when the name is empty, with no separator.
        /// </summary>
        public void AddLicenseToFileCommandHandler(object sender, RoutedEventArgs e)
        {
            if (_myDataHandler != null && _myDataHandler.MyGAEB != null)
            {
                bool? isA83 = _myDataHandler.MyGAEB.IsDA83();
                if (isA83.HasValue && isA83.GetValueOrDefault())
                {
                    string description = _myDataHandler.MyGAEB.ProjectName + (string.IsNullOrEmpty(_myDataHandler.MyGAEB.LVName) ? _myDataHandler.MyGAEB.LVLbl : _myDataHandler.MyGAEB.LVName);
                    // The file-specific license is made on a copy of CurrentKey, so the active key
                    // itself is not changed.
                    LicenseKey fileKey = new LicenseKey(WinGAEBGlobals.CopyProtection.CurrentKey);
                    string fileKeyLicenseString = fileKey.MakeLicenseFileSpecific("_AusDatei", description);
                    SaveAsXMLWithKey(fileKeyLicenseString);
                }
            }
        }

        /// <summary>
        /// Available only for DA83 files and only when the license grants the vendor-block feature.
        /// </summary>
        public void AddLicenseToFileCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_myDataHandler != null && _myDataHandler.MyGAEB != null)
            {
                bool? isA83 = _myDataHandler.MyGAEB.IsDA83();
                if (isA83.HasValue && isA83.GetValueOrDefault())
                {
                    e.CanExecute = WinGAEBGlobals.CopyProtection.VendorBlock;
                    return;
                }
            }
            e.CanExecute = false;
        }


        /// <summary>
        /// Validates the loaded file alone; the additional file is not passed to the validator.
        /// </summary>
        public void ValidateAwardCommandHandler(object sender, RoutedEventArgs e)
        {
            if (_myDataHandler != null)
            {
                if (_myDataHandler.MyGAEB != null)
                {
                    BuildAndShowValidationProtokoll(false);
                }
            }
        }

        /// <summary>
        /// The flag must be stored before BuildValidationProtokoll runs, because that method reads
        /// it from the field instead of taking a parameter. The protocol is shown only if a file
        /// name came back.
        /// </summary>
        public void BuildAndShowValidationProtokoll(bool withAdditionalFile)
        {
            _validationWithAdditionalFile = withAdditionalFile;
            string filename = BuildValidationProtokoll();
            if (!string.IsNullOrEmpty(filename))
            {
                ShowValidationProtokoll(filename);
            }
        }

        /// <summary>
        /// Runs a second instance of the program to validate the main file and write the protocol
        /// into the temp folder. It returns the HTML path if that file exists afterwards and null
        /// in every other case. A missing HTML file is reported with a message box; exceptions are
        /// only logged.
        /// </summary>
        public string BuildValidationProtokoll()
        {
            if (_myDataHandler != null && _myDataHandler.MyGAEB != null)
            {
                try
                {
                    string validateFileName = _myDataHandler.CurrentMainFile;
                    string AdditionalFile = _myDataHandler.CurrentAdditionalFileWithFallback;
                    string outFile;
                    string xmlOutFile;
                    string htmlOutFile;
                    if (_validationWithAdditionalFile)
                    {
                        // With an additional file, the output is named after it and falls back to
                        // the main file's name when no additional file info exists. Validating
                        // "Road.x83" produces "Road.x83.xml" and "Road.x83.html" in the temp
                        // folder.
                        outFile = Path.Combine(WinGAEBGlobals.WINGAEB_TEMP_PATH, _myDataHandler.CurrentAdditionalFileInfo != null ? _myDataHandler.CurrentAdditionalFileInfo.Name : _myDataHandler.CurrentMainFileInfo.Name);
                    }
                    else
                    {
                        outFile = Path.Combine(WinGAEBGlobals.WINGAEB_TEMP_PATH, _myDataHandler.CurrentMainFileInfo.Name);
                    }
                    xmlOutFile = outFile + ".xml";
                    htmlOutFile = outFile + ".html";
                    //Delete existing protocol
                    if (File.Exists(htmlOutFile))
                    {
                        try
                        {
                            File.Delete(htmlOutFile);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    string license = "";
                    string additionalfile = "";
                    // When the app was started with a command-line license, that license is passed
                    // on with -k so the child instance runs under the same key.
                    if ((WinGAEBGlobals.AppArgs & ApplicationArguments.License) == ApplicationArguments.License)
                    {
                        license = string.Format(" -k \"{0}\"", ((App)App.Current).CommandLineLicense);
                    }
                    if (_validationWithAdditionalFile)
                    {
                        additionalfile = string.Format(" -a \"{0}\"", AdditionalFile);
                    }
                    // The resulting arguments look like "main" -h -v "out.xml" -a "additional" -k
                    // "key", with -a and -k present only when they apply. The HTML file is checked
                    // right after this call returns.
                    StartAnotherInstance(string.Format("\"{0}\" -h -v \"{1}\"{2}{3}", validateFileName, xmlOutFile, additionalfile, license), true);
                    if (File.Exists(htmlOutFile))
                    {
                        return htmlOutFile;
                    }
                    else
                    {
                        string text = string.Format("Die Datei '{0}' konnte nicht gefunden werden.", htmlOutFile);
                        MessageBox.Show(text, "Fehler beim Erstellen des Protokolls", MessageBoxButton.OK, MessageBoxImage.Hand);
                    }


                }
                catch (Exception ex)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "ValidateAwardCommandHandler", ex);
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps only one validation window: a visible previous window is closed and replaced by a
        /// new one each time. The Navigated handler is attached before navigation starts, so it
        /// also sees the first load of the protocol.
        /// </summary>
        public void ShowValidationProtokoll(string sHtmlFileName)
        {
            try
            {
                if (File.Exists(sHtmlFileName))
                {
                    if (_validationWindow == null)
                    {
                        _validationWindow = new ValidationWindow();
                    }
                    else
                    {
                        if (_validationWindow.Visibility == Visibility.Visible)
                        {
                            _validationWindow.Close();
                        }
                        _validationWindow = null;
                        _validationWindow = new ValidationWindow();
                    }
                    
                    _validationWindow.WebBrowser.Navigated += WebBrowser_Navigated;
                    _validationWindow.HtmlFileName = sHtmlFileName;
                    // The absolute path is turned into a file URI by prefixing "file:".
                    _validationWindow.WebBrowser.Navigate(new Uri(@"file:" + sHtmlFileName));
                    _validationWindow.Icon = this.Icon;
                    _validationWindow.Owner = this;
                    _validationWindow.Show();
                }
                else
                {
                    string text = string.Format("Die Datei '{0}' konnte nicht gefunden werden.", sHtmlFileName);
                    MessageBox.Show(text, "Fehler beim Anzeigen des Protokolls", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "ShowValidationProtokoll", ex);
            }
        }

        private bool ClickEventHandler(IHTMLEventObj e)
        {
            if (e != null)
            {
                IHTMLElement srcElement = e.srcElement;
                if (srcElement != null)
                {
                    if (srcElement.tagName == "A")
                    {
                        if (!string.IsNullOrEmpty(srcElement.innerText) && srcElement.innerText.Contains("www.product-site.example"))
                        {
                            try
                            {
                                string url = @"http://" + srcElement.innerText;
                                Process.Start(new ProcessStartInfo(url));
                            }
                            catch (Exception ex)
                            {
                                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "Hyperlink_RequestNavigate", ex);
                            }
                        }
                        else
                        {
                            string oz = srcElement.innerText;
                            SelectPosWithOz(oz);
                            _validationWindow.LeftWindowDock();
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Validation of any loaded file is offered only when the license has the Plus flag.
        /// </summary>
        public void ValidateAwardCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_myDataHandler != null)
            {
                if (_myDataHandler.MyGAEB != null)
                {
                    e.CanExecute = WinGAEBGlobals.CopyProtection.Plus;
                    return;
                }
            }
            e.CanExecute = false;
        }

        /// <summary>
        /// Validates DA83 or DA86 files together with the additional file. Unsaved edits are saved
        /// first, and e.Handled from that save is used as its result: if the save did not complete,
        /// no validation runs.
        /// </summary>
        public void ValidateQuoteCommandHandler(object sender, RoutedEventArgs e)
        {
            if (_myDataHandler != null)
            {
                if (_myDataHandler.MyGAEB != null)
                {
                    bool? isA83 = _myDataHandler.MyGAEB.IsDA83();
                    // A null from IsDA86 counts as false through GetValueOrDefault.
                    if ((isA83.HasValue && isA83.GetValueOrDefault()) || _myDataHandler.MyGAEB.IsDA86().GetValueOrDefault())
                    {
                        bool save = false;
                        if (_myDataHandler.DataContext.Edited)
                        {
                            SaveCommandHandler(sender, e);
                            save = e.Handled;
                        }
                        else
                        {
                            save = true;
                        }
                        if (save)
                        {
                            BuildAndShowValidationProtokoll(true);
                        }
                    }
                }
            }
        }

        #endregion

    }
}
