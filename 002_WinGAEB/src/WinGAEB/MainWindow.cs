/*
 * Part of the main ribbon window, this code chooses the active license and hands it to copy
 * protection, builds the window title from the loaded files, and keeps the position-detail flags
 * in _currentVisibilityCache in step with the ribbon toggle buttons. Printing is a two-step
 * sequence: PrintPrepare computes a print-only visibility into the Temporary cache and switches
 * the item builder to "PrintItemBuilder". PrintDone switches back to "UIItemBuilder" and
 * re-applies the current cache. Shared state includes _myDataHandler, _markupSerializer,
 * _visibilityCaches and _lvPrinter. SetView shows exactly one of four content panels at a time.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Ribbon;
using System.Windows.Threading;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;

using WinGAEB.Controls;
using WinGAEB.LVView;
using WinGAEB.Tools;
using WinGAEB.DataObjects;
using System.Windows.Navigation;
using WinGAEB.CopyProtection;
using WinGAEB.Print;

namespace WinGAEB {
    public partial class WinGAEBMainWindow : RibbonWindow, INotifyPropertyChanged {
        /// <summary>
        /// Rebuilds _Licenses and picks the active key in a fixed order. A key from the license
        /// file comes first, then the stored active key if it passes both checks, then the first
        /// key that passes both checks, then a valid command-line key. If none of these applies, a
        /// viewer or verifier license is used. Only keys with ValidLicense are considered at all.
        /// Notices go into MessageBoxMessage and MessageBoxCaption, so a later assignment in this
        /// method replaces an earlier one.
        /// </summary>
        private void LoadLicenses(string commandLineKey = null) {
            String activeKey = "";
            _activeLicenseKey = null;

            // The list is rebuilt from scratch on every call, so calling this again after the
            // settings change gives a fresh result.
            _Licenses.Clear();

            if (WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.ActiveLicenseKey != null) {
                activeKey = WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.ActiveLicenseKey.LicenseKey;
            }

            // Only the Key of this object is used, to recognise the stored active key among the
            // stored license strings.
            LicenseKey aktLicense = new LicenseKey(activeKey);
            LicenseKey firstValidLicense = null;
            LicenseKey firstValidFromLicenseFile = null;

            bool activeKeyTimeExpired = false;
            bool activeKeyNotValid = false;

            foreach (Settings.LicenseString item in WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.LicenseKeys) {
                LicenseKey key = new LicenseKey(item);
                if (key.ValidLicense) {
                    // A key counts as usable only if it passes both the time-limit and the version
                    // check. The first usable key is kept as a fallback in case the stored active
                    // key is not usable.
                    if (key.TimeLimitCheck() && key.VersionCheck()) {
                        if (key.Key == aktLicense.Key)
                            _activeLicenseKey = key;

                        if (firstValidLicense == null)
                            firstValidLicense = key;

                        if (key.AddedFromLicenseFile && firstValidFromLicenseFile == null)
                            firstValidFromLicenseFile = key;
                    }

                    // The stored active key is left out of _Licenses when it has expired or does
                    // not fit this version, and the reason is recorded. Every other valid key is
                    // added, including non-active keys that fail a check.
                    if (key.Key == aktLicense.Key && !key.TimeLimitCheck())
                        activeKeyTimeExpired = true;
                    else if (key.Key == aktLicense.Key && !key.VersionCheck())
                        activeKeyNotValid = true;
                    else
                        _Licenses.Add(key);
                }
            }

            // A usable key from the license file overrides the stored active key. It clears both
            // failure flags so the error messages at the end are not shown, and it is written back
            // to the settings as the new active key.
            if (firstValidFromLicenseFile != null) {
                Settings.LicenseString newActiveKey = new Settings.LicenseString();
                _activeLicenseKey = firstValidFromLicenseFile;
                activeKeyTimeExpired = false;
                activeKeyNotValid = false;

                MessageBoxMessage =
                    "Es wurde ein neuer Lizenzschlüssel gefunden und aktiviert (wingaebLizenz.xml).\r\n";
                MessageBoxMessage +=
                    "Sie können bei Bedarf über \"Info / Registrieren\" auf den alten Lizenzschlüssel wechseln.";
                MessageBoxCaption = "Hinweis";

                // Persisting the license string makes this key the stored active key on the next
                // start.
                newActiveKey.LicenseKey = _activeLicenseKey.CreateLicenseString(null);
                WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.ActiveLicenseKey = newActiveKey;
                WinGAEBGlobals.SettingsManager.SaveApplicationSettings();
                WinGAEBGlobals.CopyProtection.CurrentKey = _activeLicenseKey;
            } else if (_activeLicenseKey == null && firstValidLicense != null) {
                Settings.LicenseString newActiveKey = new Settings.LicenseString();
                _activeLicenseKey = firstValidLicense;

                newActiveKey.LicenseKey = _activeLicenseKey.CreateLicenseString(null);
                WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.ActiveLicenseKey = newActiveKey;
                WinGAEBGlobals.SettingsManager.SaveApplicationSettings();
                WinGAEBGlobals.CopyProtection.CurrentKey = _activeLicenseKey;
            }

            // The command-line key is tried only when no stored key could be chosen. It is added
            // to _Licenses only if it passes both checks, and it is never written to the settings.
            if (_activeLicenseKey == null && commandLineKey != null) {
                LicenseKey tempLicense = new LicenseKey(commandLineKey);
                tempLicense.CommandLineKey = true;

                if (tempLicense.ValidLicense) {
                    if (tempLicense.TimeLimitCheck() && tempLicense.VersionCheck()) {
                        _Licenses.Add(tempLicense);
                        aktLicense = tempLicense;
                        _activeLicenseKey = tempLicense;
                    }

                    // The time check is tested before the version check, so a key failing both
                    // reports only the expiry.
                    if (!tempLicense.TimeLimitCheck()) {
                        MessageBoxMessage = "Der auf der Kommandozeile übergebene Lizenzschlüssel ist abgelaufen.";
                        MessageBoxCaption = "Fehler";
                    }
                    else if (!tempLicense.VersionCheck()) {
                        MessageBoxMessage =
                            "Der auf der Kommandozeile übergebene Lizenzschlüssel ist für diese Programmversion nicht gültig.";
                        MessageBoxCaption = "Fehler";
                    }
                }
            }

            // The fallback depends on the start arguments: with the VerifyFile flag the verifier
            // license is used, otherwise the viewer license.
            if (_activeLicenseKey == null) {
                // no license has been found at all

                if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.VerifyFile))
                    WinGAEBGlobals.CopyProtection.CurrentKey = LicenseKey.CreateVerifiererLicense();
                else
                    WinGAEBGlobals.CopyProtection.CurrentKey = LicenseKey.CreateViewerLicense();
            } else {
                // everything is fine, so a valid license has been found

                if (_activeLicenseKey.TimeLimitForecast() != null) {
                    // the current license will expire soon
                    // show a warning to the user and link to our website

                    LicenseErrorStats = new LoadStatistics.LoadStatistics();

                    // TimeLimitForecast is non-null only when expiry is near, and its value fills
                    // the day count. The "[nl]" markers are kept in the text given to
                    // LoadStatistics.
                    String message = String.Format("Ihr Lizenzschlüssel wird in {0} Tagen ungültig.[nl]",
                        _activeLicenseKey.TimeLimitForecast());
                    message += "Setzen Sie sich mit uns in Verbindug, um das Programm danach weiter nutzen zu können:[nl]";

                    LicenseErrorStats.AddWarning(message);

                    // The second warning carries a support web address shown after the text.
                    message = "http://www.support-portal.example/support.php";

                    LicenseErrorStats.AddWarning(message);
                }

                //assign the aktive license as aktive license key
                WinGAEBGlobals.CopyProtection.CurrentKey = _activeLicenseKey;
            }


            // These checks run last, so an expired or wrong-version stored active key overrides
            // any earlier command-line message. They do not apply when the license-file branch
            // cleared the flags.
            if (activeKeyTimeExpired == true) {
                MessageBoxMessage = "Der aktive Lizenzschlüssel ist abgelaufen.";
                MessageBoxCaption = "Fehler";
            } else if (activeKeyNotValid == true) {
                MessageBoxMessage = "Der aktive Lizenzschlüssel ist für diese Programmversion nicht gültig.";
                MessageBoxCaption = "Fehler";
            }
        }

        public GAEB_XML_Handler XMLHandler {
            get { return _myDataHandler; }
        }

        public WinGAEB.LVView.LVViewer LVViewer {
            get { return this.LVView; }
            set { this.LVView = value; }
        }

        public BackgroundWorker Worker {
            get { return _LoadWorker; }
            set { _LoadWorker = value; }
        }

        /// <summary>
        /// The title is the application name plus an optional viewer suffix, followed by labels for
        /// the main and additional file. For example, with an IsDA86 document named "a" without a
        /// bill marker, additional file "b", a license and LoadingEditableDA86 false, the result is
        /// name + " - Auftrag: a - Aufmaß: b (schreibgeschützt)".
        /// </summary>
        private void SetApplicationTitle() {
            String appTitle = _AppName;
            bool isViewerOnly = false;

            // The viewer suffix requires both conditions: no stored license keys and the
            // IsViewerOnly setting.
            if (WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.LicenseKeys.Count == 0 &&
                WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.IsViewerOnly == true) {
                appTitle += " (Viewer)";
                isViewerOnly = true;
            }

            if (_myDataHandler != null && _myDataHandler.CurrentMainFileInfo != null) {
                string appTitleTemp = appTitle + " - Angebotsaufforderung: " + _myDataHandler.CurrentMainFileInfo.Name;

                if (_myDataHandler.CurrentAdditionalFileInfo != null)
                    appTitleTemp += " - Angebot: " + _myDataHandler.CurrentAdditionalFileInfo.Name;

                // For the document kinds checked here, the title is rebuilt from appTitle rather
                // than appended to. This drops the generic "Angebotsaufforderung" text and the
                // additional file name, except in the order case that adds its own second file.
                if (_myDataHandler.MyGAEB != null) {
                    if (_myDataHandler.MyGAEB.IsDA8_1256_() == true) {
                        if (_myDataHandler.MyGAEB.IsDA81() == true)
                            appTitleTemp = appTitle + " - Leistungsbeschreibung: " + _myDataHandler.CurrentMainFileInfo.Name;
                        else if (_myDataHandler.MyGAEB.IsDA82() == true)
                            appTitleTemp = appTitle + " - Kostenansatz: " + _myDataHandler.CurrentMainFileInfo.Name;
                        else if (_myDataHandler.MyGAEB.IsDA85() == true)
                            appTitleTemp = appTitle + " - Nebenangebot: " + _myDataHandler.CurrentMainFileInfo.Name;
                        else if (_myDataHandler.MyGAEB.IsDA86() == true) {
                            if (_myDataHandler.MyGAEB.ContainsX86BillMarker() == true)
                                appTitleTemp = appTitle + " - Abrechnung: " + _myDataHandler.CurrentMainFileInfo.Name;
                            else {
                                appTitleTemp = appTitle + " - Auftrag: " + _myDataHandler.CurrentMainFileInfo.Name;

                                if (_myDataHandler.CurrentAdditionalFileInfo != null)
                                    appTitleTemp += " - Aufmaß: " + _myDataHandler.CurrentAdditionalFileInfo.Name;
                            }
                        }

                        // The read-only suffix applies to every kind inside the IsDA8_1256_
                        // branch. It is added only when not in viewer-only mode and not loading an
                        // editable document.
                        if (isViewerOnly == false && WinGAEBGlobals.LoadingEditableDA86 == false)
                            appTitleTemp += " (schreibgeschützt)";
                    }
                }

                this.Title = appTitleTemp;
            } else
                this.Title = appTitle;
        }

        /// <summary>
        /// The element is looked up again by ID in _markupSerializer, so the list view selects the
        /// serializer's element for that ID rather than the object sent by the tree.
        /// </summary>
        public void OnTreeViewSelectItem(object sender, MarkupElement markup) {
            MarkupElement selectedElement = _markupSerializer.FindByID(markup.ID);
            LVView.SelectItem(selectedElement, null);
        }

        public void NewBindingUpToHere(object sender, DataClass dataClass) {
            NewBindingUpToHere(dataClass);
        }

        /// <summary>
        /// Binds the sum label one-way to UpToHereString of the given object, replacing whatever
        /// binding the label had before. Errors are logged and not rethrown.
        /// </summary>
        private void NewBindingUpToHere(DataClass dataClass) {
            try {
                Binding binding = new Binding("UpToHereString");
                binding.Mode = BindingMode.OneWay;
                binding.Source = dataClass;
                SumPricesToHereLabel.SetBinding(TextBlock.TextProperty, binding);
            } catch (Exception e) {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::NewBindUpToHere", e);
            }
        }

        /// <summary>
        /// Marking these keys handled in the preview phase stops Return, Tab, PageUp and PageDown
        /// from reaching the flow document.
        /// </summary>
        void FlowDocPreviewKeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.Key == Key.Return || e.Key == Key.Tab)
                    e.Handled = true;
                else if (e.Key == Key.PageUp)
                    e.Handled = true;
                else if (e.Key == Key.PageDown)
                    e.Handled = true;
            } catch (Exception ex) {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "MainWindow::FlowDocPreviewKeyDown", ex);
            }
        }

        /// <summary>
        /// Only adds state and never clears it: an unchecked button leaves the cache unchanged. If
        /// both entry buttons are checked, FilledEntries wins because it is applied last.
        /// </summary>
        public void SetPositionDetailVisibility() {
            if (OpenEntriesBtn.IsChecked == true && OpenEntriesBtn.IsChecked != null) {
                _currentVisibilityCache.ContainsEditableMarkupElementType = ContainsEditableMarkupElementType.OpenEntries;
            }

            // The bidder-data button ORs three flags into the editable mask. Each flag is added
            // only if it is missing.
            if (BidderDataIndexBtn.IsChecked == true && BidderDataIndexBtn.IsChecked != null) {
                if ((_currentVisibilityCache.EditableMarkupElementType & EditableMarkupElementType.EmptyBidderComplement) == 0)
                    _currentVisibilityCache.EditableMarkupElementType =
                        _currentVisibilityCache.EditableMarkupElementType | EditableMarkupElementType.EmptyBidderComplement;

                if ((_currentVisibilityCache.EditableMarkupElementType & EditableMarkupElementType.FilledBidderComplement) == 0)
                    _currentVisibilityCache.EditableMarkupElementType =
                            _currentVisibilityCache.EditableMarkupElementType | EditableMarkupElementType.FilledBidderComplement;

                if ((_currentVisibilityCache.EditableMarkupElementType & EditableMarkupElementType.FilledBidderComment) == 0)
                    _currentVisibilityCache.EditableMarkupElementType =
                            _currentVisibilityCache.EditableMarkupElementType | EditableMarkupElementType.FilledBidderComment;
            }

            if (FilledEntriesBtn.IsChecked == true && FilledEntriesBtn.IsChecked != null) {
                _currentVisibilityCache.ContainsEditableMarkupElementType = ContainsEditableMarkupElementType.FilledEntries;
            }
        }

        /// <summary>
        /// For a single-bit flag, subtracting it clears that bit. For example, with temp = A|B and
        /// B toggled, the result is A; toggling B again gives A|B.
        /// </summary>
        public void TogglePositionDetailVisibility(MarkupElementType elementType) {
            MarkupElementType temp = _currentVisibilityCache.MarkupElementType;

            if ((temp & elementType) != MarkupElementType.None)
                temp -= elementType;
            else
                temp |= elementType;

            _currentVisibilityCache.MarkupElementType = temp;
        }

        /// <summary>
        /// Same toggle as above, applied to the editable-element mask of the current cache.
        /// </summary>
        public void TogglePositionDetailVisibility(EditableMarkupElementType elementType) {
            EditableMarkupElementType temp = _currentVisibilityCache.EditableMarkupElementType;

            if ((temp & elementType) != EditableMarkupElementType.None)
                temp -= elementType;
            else
                temp |= elementType;

            _currentVisibilityCache.EditableMarkupElementType = temp;
        }

        /// <summary>
        /// Mirrors the current cache onto the ribbon buttons, one flag per button. It then shows
        /// the "no positions" panel when the serializer has no visible items, otherwise the list
        /// view.
        /// </summary>
        public void SetPositionDetailButtons() {
            if ((_currentVisibilityCache.MarkupElementType & MarkupElementType.CompleteText) != 0)
                LongTextBtn.IsChecked = true;
            else
                LongTextBtn.IsChecked = false;

            if ((_currentVisibilityCache.MarkupElementType & MarkupElementType.OutlineTextMulti) != 0)
                ShortTextMultiBtn.IsChecked = true;
            else
                ShortTextMultiBtn.IsChecked = false;

            if ((_currentVisibilityCache.MarkupElementType & MarkupElementType.UPCompX) != 0)
                PricePartsBtn.IsChecked = true;
            else
                PricePartsBtn.IsChecked = false;

            if ((_currentVisibilityCache.MarkupElementType & MarkupElementType.ItemType) != 0)
                PosTypeBtn.IsChecked = true;
            else
                PosTypeBtn.IsChecked = false;

            if ((_currentVisibilityCache.MarkupElementType & MarkupElementType.QtySplit) != 0)
                SubSetBtn.IsChecked = true;
            else
                SubSetBtn.IsChecked = false;

            if ((_currentVisibilityCache.MarkupElementType & MarkupElementType.CtlgNo) != 0)
                TextCatNumberBtn.IsChecked = true;
            else
                TextCatNumberBtn.IsChecked = false;

            // The comment and discount buttons reflect the Empty variants of their flags.
            if ((_currentVisibilityCache.EditableMarkupElementType & EditableMarkupElementType.EmptyBidderComment) != 0)
                BidderCommentBtn.IsChecked = true;
            else
                BidderCommentBtn.IsChecked = false;

            if ((_currentVisibilityCache.EditableMarkupElementType & EditableMarkupElementType.EmptyDiscount) != 0)
                DiscountBtn.IsChecked = true;
            else
                DiscountBtn.IsChecked = false;

            if ((_currentVisibilityCache.MarkupElementType & MarkupElementType.VatControl) != 0)
                VatBtn.IsChecked = true;
            else
                VatBtn.IsChecked = false;

            if ((_currentVisibilityCache.DataElementType & DataElementType.HeaderInfo) != 0)
                KopfdatenBtn.IsChecked = true;
            else
                KopfdatenBtn.IsChecked = false;

            if ((_currentVisibilityCache.DataElementType & DataElementType.Preface) != 0)
                VortexteBtn.IsChecked = true;
            else
                VortexteBtn.IsChecked = false;

            if ((_currentVisibilityCache.DataElementType & DataElementType.Trailer) != 0)
                NachtexteBtn.IsChecked = true;
            else
                NachtexteBtn.IsChecked = false;

            if (_markupSerializer.HasVisibleItems() == false) {
                SetView(Views.NoPositions);
            } else {
                 SetView(Views.LVView);
            }
        }

        public List<Settings.RecentDocument> MyRecentDocumentList {
            get { return WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.RecentDocumentManager.RecentDocuments; }
        }

        /// <summary>
        /// Refills the auxiliary pane gallery from the recent-document list, one clickable text
        /// block per entry. RecentDocumentHandler finds the entry through the block's DataContext.
        /// </summary>
        public void UpdateRecentDocumentList() {
            RibbonGallery ribbonGallery = MainMenu.AuxiliaryPaneContent as RibbonGallery;
            if (ribbonGallery == null)
                ribbonGallery = new RibbonGallery();

            ribbonGallery.Items.Clear();

            foreach (Settings.RecentDocument item in WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings
                .RecentDocumentManager.RecentDocuments) {
                try {
                    TextBlock myTextBlock = new TextBlock();
                    // The path is shortened to 40 characters by WinGAEBTools.
                    myTextBlock.Text = WinGAEBTools.GetShortPathString(item.DocumentPath, 40);
                    myTextBlock.Foreground = Brushes.Blue;
                    myTextBlock.ToolTip = string.Format(
                        "Das Dokument wurde bisher {0} mal geöffnet. Letzter Zugriff: {1:dd.MM.yyyy} um {1:T}",
                        item.AccessCount.ToString(), item.LastAccess);
                    myTextBlock.DataContext = item;
                    myTextBlock.MouseUp += RecentDocumentHandler;

                    // Hover highlighting: a new brush is created on each enter and leave.
                    myTextBlock.MouseEnter += delegate(object sender, MouseEventArgs e) {
                        SolidColorBrush mySolidColorBrush = new SolidColorBrush(Brushes.CadetBlue.Color);
                        (sender as TextBlock).Background = mySolidColorBrush;
                    };

                    myTextBlock.MouseLeave += delegate(object sender, MouseEventArgs e) {
                        SolidColorBrush mySolidColorBrush = new SolidColorBrush(Brushes.White.Color);
                        (sender as TextBlock).Background = mySolidColorBrush;
                    };

                    ribbonGallery.Items.Add(myTextBlock);
                } catch (Exception e) {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "Error adding recent Document", e);
                }
            }
        }

        /// <summary>
        /// Fills the page header data, applies the print visibility, switches to the print item
        /// builder and opens the modal print dialog. The builder stays in print mode until
        /// PrintDone restores it.
        /// </summary>
        private void PrintPrepare(System.Windows.Controls.PageRange pageRange) {
            LVInformation lvInfo = new LVInformation();

            lvInfo.LVFileName = WinGAEBTools.GetShortPathString(_myDataHandler.CurrentMainFile, 40);
            lvInfo.LVName = _myDataHandler.MyGAEB.LVName;

            // When the license fixes the AN or AG side, the license identifier replaces the name
            // taken from the document.
            if (WinGAEBGlobals.CopyProtection.FixedAN == true)
                lvInfo.ANName = WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier;
            else
                lvInfo.ANName = _myDataHandler.MyGAEB.ANName;

            if (WinGAEBGlobals.CopyProtection.FixedAG == true)
                lvInfo.AGName = WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier;
            else
                lvInfo.AGName = _myDataHandler.MyGAEB.AGName;

            // In viewer-only mode without keys, both names are blanked and the identifier is
            // printed in Other instead.
            if (WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.LicenseKeys.Count == 0 &&
                WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.IsViewerOnly == true) {
                lvInfo.ANName = "";
                lvInfo.AGName = "";
                lvInfo.Other = WinGAEBGlobals.CopyProtection.CurrentKey.AGANIdentifier;
            }

            lvInfo.ProjectName = _myDataHandler.MyGAEB.ProjectName;
            lvInfo.Handler = _myDataHandler;

            // This must run before SetUIViewState, because it fills the Temporary cache read on
            // the next line.
            SetPrintElementVisibility();

            lvInfo.SetUIViewState(_visibilityCaches[SingleVisibilityCache.Cache.Temporary].DataElementType,
                _visibilityCaches[SingleVisibilityCache.Cache.Temporary].ContainsEditableMarkupElementType);

            _lvPrinter.LVInformation = lvInfo;

            LVItemBuilderManager.SetCurrentItemBuilder("PrintItemBuilder");
            LVItemBuilder builder = LVItemBuilderManager.GetItemBuilder("PrintItemBuilder");

            // The page width is measured first so the builder's MaxWidth matches the printable
            // width with padding.
            _lvPrinter.MeasurePageWidthWithPadding();

            builder.MinWidth = 400d;
            builder.MaxWidth = _lvPrinter.PageSizeWithPadding.Width;

            // Copies the five edit-box styles from the window resources, so items built for print
            // use the same styles as on screen.
            ResourceDictionary myResources = new ResourceDictionary();
            myResources.Add("NumberEditBox", this.Resources["NumberEditBox"]);
            myResources.Add("TextEditBox", this.Resources["TextEditBox"]);
            myResources.Add("MultiLineTextEditBox", this.Resources["MultiLineTextEditBox"]);
            myResources.Add("FormulaTextEditBox", this.Resources["FormulaTextEditBox"]);
            myResources.Add("FormulaCommentTextEditBox", this.Resources["FormulaCommentTextEditBox"]);

            builder.Resources = myResources;

            _lvPrinter.HeaderTemplate = Resources["PrintPageHeader"] as DataTemplate;
            _lvPrinter.FooterTemplate = Resources["PrintPageFooter"] as DataTemplate;

            PrintPrepare PP = new PrintPrepare(_lvPrinter, pageRange, _markupSerializer);
            PP.ParentWindow = this;
            PP.Owner = this;
            PP.ShowDialog();
        }

        /// <summary>
        /// Undoes PrintPrepare: restores the UI builder, closes the printer and re-applies the
        /// current cache over the print visibility.
        /// </summary>
        private void PrintDone(object sender, EventArgs e) {
            LVItemBuilderManager.SetCurrentItemBuilder("UIItemBuilder");
            _lvPrinter.Close();
            UpdateVisibilitiesFromCache();
        }

        /// <summary>
        /// Computes the print visibility and applies it to the data context. It starts from the
        /// initial values of the All cache, or from the on-screen state when LVPart is 1. The
        /// result is stored in the Temporary cache.
        /// </summary>
        private void SetPrintElementVisibility() {
            Settings.PrinterSettingsV12 settings = WinGAEBGlobals.SettingsManager.WinGAEBPrinterSettings;
            SingleVisibilityCache allCache = _visibilityCaches[SingleVisibilityCache.Cache.All];
            SingleVisibilityCache tempCache = _visibilityCaches[SingleVisibilityCache.Cache.Temporary];

            DataElementType copyDataElementType = allCache.InitialDataElementType;
            MarkupElementType copyMarkupElementType = allCache.InitialMarkupElementType;
            EditableMarkupElementType copyEditableMarkupElementType = allCache.InitialEditableMarkupElementType;
            ContainsEditableMarkupElementType copyContainsEditableMarkupElementType = allCache.InitialContainsEditableMarkupElementType;

            if (settings.LVPart == 1) {
                copyDataElementType = _currentVisibilityCache.DataElementType;
                copyMarkupElementType = _currentVisibilityCache.MarkupElementType;
                copyEditableMarkupElementType = _currentVisibilityCache.EditableMarkupElementType;
                copyContainsEditableMarkupElementType = _currentVisibilityCache.ContainsEditableMarkupElementType;
            } else {
                // Outside LVPart 1, the preface and trailer follow the printer settings.
                if (settings.PreliminaryRemarksBegin == true)
                    MarkupElement.AddFlag(DataElementType.Preface, ref copyDataElementType);
                else
                    MarkupElement.RemoveFlag(DataElementType.Preface, ref copyDataElementType);

                if (settings.PreliminaryRemarksEnd == true)
                    MarkupElement.AddFlag(DataElementType.Trailer, ref copyDataElementType);
                else
                    MarkupElement.RemoveFlag(DataElementType.Trailer, ref copyDataElementType);
            }

            // The signature line always follows the settings, and empty bidder comments are always
            // hidden in print.
            if (settings.SignatureLineEnd == true)
                MarkupElement.AddFlag(DataElementType.SignatureLine, ref copyDataElementType);
            else
                MarkupElement.RemoveFlag(DataElementType.SignatureLine, ref copyDataElementType);

            MarkupElement.RemoveFlag(EditableMarkupElementType.EmptyBidderComment, ref copyEditableMarkupElementType);

            _myDataHandler.DataContext.SetVisibility(copyDataElementType, copyMarkupElementType, copyEditableMarkupElementType,
                copyContainsEditableMarkupElementType);

            tempCache.DataElementType = copyDataElementType;
            tempCache.MarkupElementType = copyMarkupElementType;
            tempCache.EditableMarkupElementType = copyEditableMarkupElementType;
            tempCache.ContainsEditableMarkupElementType = copyContainsEditableMarkupElementType;
        }

        //Switch between Scrollview & nopositonsDataview
        public void SetView(Views view) {
            // Shows one panel and hides the other three. A value not listed here leaves all four
            // unchanged.
            switch (view) {
                case Views.StartView:
                    LVView.Visibility = System.Windows.Visibility.Hidden;
                    NoPositionsToView.Visibility = System.Windows.Visibility.Hidden;
                    StartPage.Visibility = System.Windows.Visibility.Visible;
                    StartPageNoLicense.Visibility = System.Windows.Visibility.Hidden;
                    break;

                case Views.StartViewNoLicense:
                    LVView.Visibility = System.Windows.Visibility.Hidden;
                    NoPositionsToView.Visibility = System.Windows.Visibility.Hidden;
                    StartPage.Visibility = System.Windows.Visibility.Hidden;
                    StartPageNoLicense.Visibility = System.Windows.Visibility.Visible;
                    break;

                case Views.LVView:
                    LVView.Visibility = System.Windows.Visibility.Visible;
                    NoPositionsToView.Visibility = System.Windows.Visibility.Hidden;
                    StartPage.Visibility = System.Windows.Visibility.Hidden;
                    StartPageNoLicense.Visibility = System.Windows.Visibility.Hidden;
                    break;

                case Views.NoPositions:
                    LVView.Visibility = System.Windows.Visibility.Hidden;
                    NoPositionsToView.Visibility = System.Windows.Visibility.Visible;
                    StartPage.Visibility = System.Windows.Visibility.Hidden;
                    StartPageNoLicense.Visibility = System.Windows.Visibility.Hidden;
                    break;
            }
        }

        //Key handling
#region Key

        protected override void OnKeyUp(KeyEventArgs e) {
            base.OnKeyUp(e);

            // F6 scrolls the left tree to the data parent of the element ten from the end, or of
            // the first one if there are fewer. For example, Count 25 gives index 15 and Count 4
            // gives index 0.
            if (e.Key == Key.F6) {
                if (_markupSerializer != null && _markupSerializer.Count > 0)
                    LeftTree.ScrollIntoView(_markupSerializer[Math.Max(0, _markupSerializer.Count - 10)].ValidDataParent);
            } else if (e.Key == Key.F3) {
                // F3 is forwarded to the find window only while it is visible.
                if (_FindWindow != null && _FindWindow.IsVisible == true)
                    _FindWindow.HandleKey(null, e);
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e) {
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Opens the link's absolute URI through the shell. The event is marked handled only if the
        /// start succeeded; failures are logged.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e) {
            try {
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
                e.Handled = true;
            } catch (Exception ex) {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "Hyperlink_RequestNavigate", ex);
            }
        }

        /// <summary>
        /// Looks for an already downloaded executable in the user's Downloads folder and starts it
        /// if present. Otherwise it opens the link URI so the file can be downloaded.
        /// </summary>
        private void DownloadTeamViewer(object sender, RequestNavigateEventArgs e) {
            try {
                var userProfileRoot = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                var userDownloadFolder = Path.Combine(userProfileRoot, "Downloads");
                var teamViewerQSFile = System.IO.Path.Combine(userDownloadFolder, "TeamViewerQS_de-CUSTOM_MODULE_ID.exe");

                if (System.IO.File.Exists(teamViewerQSFile))
                    Process.Start(teamViewerQSFile);
                else
                    Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));

                e.Handled = true;
            } catch (Exception ex) {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "DownloadTeamViewer", ex);
            }
        }

#endregion

        /// <summary>
        /// Overrides the default VAT rates only for values the settings mark as specified;
        /// otherwise VatRateCenter keeps its current defaults.
        /// </summary>
        private void UpdateVATs() {
            if (WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.VATSpecified == true)
                VatRateCenter.HighDefaultVatRate = WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.VAT;

            if (WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.ReducedVATSpecified == true)
                VatRateCenter.LowDefaultVatRate = WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.ReducedVAT;
        }


        public void OnResized() {
            // Deferred at SystemIdle priority so it runs after pending layout work. The builder
            // then gets the updated MaxContentWidth, and the cache invalidation rebuilds the items
            // at that width.
            this.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() => {
                LVItemBuilderManager.GetItemBuilder("UIItemBuilder").MaxWidth = LVView.MaxContentWidth;
                LVView.InvalidateCache();
            }));
        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        public Int32 PositionLoadCount {
            get { return _currentProgress; }
            set {
                if (_currentProgress != value) {
                    _currentProgress = value;
                    NotifyPropertyChanged("PositionLoadCount");
                }
            }
        }

        /// <summary>
        /// Re-applies the current cache type, then syncs the buttons (which also picks the view),
        /// rebuilds the list view and returns focus to it. PrintDone relies on this to restore the
        /// screen after printing.
        /// </summary>
        public void UpdateVisibilitiesFromCache() {
            SetCurrentVisibilityCache(_currentVisibilityCache.CacheType, false);
            SetPositionDetailButtons();
            LVView.InvalidateCache();
            LVView.FocusElement();
        }
    }
}
