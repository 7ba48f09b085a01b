/*
 * Opens, shows, closes and saves GAEB documents in the main window. OpenDA86FileForEditing checks
 * the path and detected file type and closes any open document through CloseCommandHandler. It
 * then loads the file and may offer a matching x31 or xam billing file before handing over to
 * SetUIAfterOpen. SetUIAfterOpen applies any license key stored in the document's vendor block,
 * decides whether external D84 writing is allowed, resets view caches and toggle buttons, and
 * binds the list, tree and status labels to the data handler's DataContext. CloseCommandHandler
 * and SaveCommandHandler report through RoutedEventArgs.Handled whether the document was really
 * closed or saved, and callers rely on that flag. The methods share _myDataHandler,
 * _loadStatistics, _saveBidCom, _activeLicenseKey and _Licenses.
 */
using Microsoft.Win32;
using mshtml;
using System;
using System.ComponentModel;
using System.IO;
using System.Printing;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using WinGAEB;
using WinGAEB.CopyProtection;
using WinGAEB.LoadStatistics;
using WinGAEB.LVView;
using WinGAEB.Settings;
using WinGAEB.Tools;

namespace WinGAEB
{
	public partial class WinGAEBMainWindow : RibbonWindow, INotifyPropertyChanged
	{
		/// <summary>
		/// Returns null when nothing new was opened: the file is missing, of an unknown or GAEB 90
		/// type, the user cancels closing the current document, loading fails fatally or an
		/// exception is caught. Returns true when the file opened without an extra billing file and
		/// false when a billing file was loaded on top of it.
		/// </summary>
		private bool? OpenDA86FileForEditing(string filePath)
		{
			bool? result = null;
			try
			{
				if (!File.Exists(filePath))
				{
					MessageBox.Show(this, string.Format("Die Datei '{0}' konnte nicht gefunden werden.", filePath), "Fehler beim Öffnen der Datei", MessageBoxButton.OK, MessageBoxImage.Hand);
					// A missing path is also dropped from the recent documents list, and the list
					// is redrawn so the stale entry disappears.
					WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.RecentDocumentManager.DelUnknownsDocuments();
					UpdateRecentDocumentList();
				}
				else
				{
					Exception ex;
					// FileType reports problems through the out parameter instead of throwing, so
					// ex is checked before the returned type string is used.
					string fileType = GAEB_XML_Handler.FileType(filePath, out ex);
					if (ex != null)
					{
						WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "Opening file", ex);
						MessageBox.Show(this, GaebXmlData.StringHelper.Message(ex, 3), "Fehler beim Öffnen der Datei \"" + filePath + "\"", MessageBoxButton.OK, MessageBoxImage.Hand);
					}
					else if (fileType == "unknown")
					{
						WinGAEBGlobals.FileLog.Log(LogLevel.Error, "Opening file", "unknown");
						MessageBox.Show(this, "Der Dateityp wird nicht unterstützt.", "Fehler beim Öffnen der Datei \"" + filePath + "\"", MessageBoxButton.OK, MessageBoxImage.Hand);
					}
					else if (fileType == "GAEB90")
					{
						WinGAEBGlobals.FileLog.Log(LogLevel.Error, "Opening file", "Aufmaß für GAEB 90 Dateien ist nicht implementiert");
						MessageBox.Show(this, "Aufmaß für GAEB 90 Dateien ist nicht implementiert", "Fehler bei Öffnen der Datei zum Erfassen von Mengen", MessageBoxButton.OK, MessageBoxImage.Hand);
					}
					else
					{
						if (this._myDataHandler.IsFileOpen)
						{
							// The event args only carry a result: CloseCommandHandler sets Handled
							// to true when the document really closed and to false when the user
							// cancelled or the save failed. In that case the old document stays
							// and null is returned.
							RoutedEventArgs e = new RoutedEventArgs(WinGAEBMainWindow.NullEvent);
							CloseCommandHandler(null, e);
							if (!e.Handled)
							{
								return result;
							}
						}
						this._loadStatistics = this._myDataHandler.OpenDA86File(filePath);
						// Bidder comments are saved only when the license allows them and the
						// loaded document has ShowBidcomm set exactly to true. Null or false turns
						// saving off.
						this._saveBidCom = WinGAEBGlobals.CopyProtection.BidderCommentAllowed;
						if (this._saveBidCom && this._myDataHandler.MyGAEB != null)
						{
							this._saveBidCom = (this._myDataHandler.MyGAEB.ShowBidcomm == true);
						}
						if (!this._loadStatistics.HasFatalErrors())
						{
							// A mismatch between the exchange phase in the content and the file
							// extension is not fatal. It only adds a warning, and the content's
							// type wins.
							GAEB_XML_Handler.MatchReturn matchReturn = this._myDataHandler.CurrentFileTypeMatchesExtension(filePath);
							if (!matchReturn._match)
							{
								this._loadStatistics.AddWarning(string.Format("Datenaustauschphase laut Dateiinhalt <{0}> stimmt nicht mit der Dateiendung <{1}> überein. \r\tDatei wird als <{0}> behandelt.", matchReturn._type, matchReturn._extension));
							}
							// The companion file prompt appears only for a freshly opened main
							// file with no additional file yet. The two later calls repeat the
							// search for one extension at a time, and the dialog filters show
							// these are x31 and xam. When both exist, only the x31 dialog is
							// offered.
							if (this._myDataHandler.CurrentMainFile != null && this._myDataHandler.CurrentAdditionalFile == null && GAEB_XML_Handler.MatchingDA31Exist(filePath, true, true))
							{
								string caption = "Ladevorgang";
								bool x31Exists = GAEB_XML_Handler.MatchingDA31Exist(filePath, true, false);
								bool xamExists = GAEB_XML_Handler.MatchingDA31Exist(filePath, false, true);
								string additionalFile = null;
								if (x31Exists)
								{
									// When the document already has quantities, the question warns
									// that they will be replaced. Answering No, or cancelling the
									// file dialog, leaves additionalFile null and the main file
									// opens alone.
									string message = string.Format("Es wurden passende Abrechnungsdateien gefunden, möchten Sie eine dazuladen?", new object[0]);
									if (this._myDataHandler.MyGAEB != null && this._myDataHandler.MyGAEB.ContainsQuantities())
									{
										message += "\r\n\r\nHinweis: Vor dem Laden einer Aufmaßdatei werden alle Mengen gelöscht und durch die Mengen aus der Aufmaßdatei ersetzt.\r\n\r\nMöchten Sie die Datei trotzdem laden ?";
									}
									MessageBoxResult messageBoxResult = MessageBox.Show(this, message, caption, MessageBoxButton.YesNo);
									if (messageBoxResult == MessageBoxResult.Yes)
									{
										System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
										string baseName = Path.GetFileNameWithoutExtension(filePath);
										// The filter lists only files whose names start with the
										// main file's base name. For "Bau.x86" the pattern is
										// "Bau*.x31", searched in the main file's folder.
										openFileDialog.Filter = "Passende Abrechnungsdateien (" + baseName + "*.x31)|" + baseName + "*.x31";
										openFileDialog.FilterIndex = 1;
										openFileDialog.InitialDirectory = this._myDataHandler.CurrentMainFileInfo.DirectoryName;
										if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
										{
											additionalFile = openFileDialog.FileName;
										}
									}
								}
								else if (xamExists)
								{
									string message2 = string.Format("Es wurden passende Abrechnungsdateien gefunden, möchten Sie eine dazuladen?", new object[0]);
									if (this._myDataHandler.MyGAEB != null && this._myDataHandler.MyGAEB.ContainsQuantities())
									{
										message2 += "\r\n\r\nHinweis: Vor dem Laden einer Aufmaßdatei werden alle Mengen gelöscht und durch die Mengen aus der Aufmaßdatei ersetzt.\r\n\r\nMöchten Sie die Datei trotzdem laden ?";
									}
									MessageBoxResult messageBoxResult2 = MessageBox.Show(this, message2, caption, MessageBoxButton.YesNo);
									if (messageBoxResult2 == MessageBoxResult.Yes)
									{
										System.Windows.Forms.OpenFileDialog openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
										string baseName2 = Path.GetFileNameWithoutExtension(filePath);
										openFileDialog2.Filter = "Passende Abrechnungsdateien (" + baseName2 + "*.xam)|" + baseName2 + "*.xam";
										openFileDialog2.FilterIndex = 1;
										openFileDialog2.InitialDirectory = this._myDataHandler.CurrentMainFileInfo.DirectoryName;
										if (openFileDialog2.ShowDialog() == System.Windows.Forms.DialogResult.OK)
										{
											additionalFile = openFileDialog2.FileName;
										}
									}
								}
								if (additionalFile != null)
								{
									WinGAEB.LoadStatistics.LoadStatistics loadStatistics = null;
									// GAEB 90 documents take the billing data through
									// LoadAdditionalOffer. All other formats first zero the
									// existing quantities, as the prompt warned, and then read the
									// file with OpenX31File.
									if (this._myDataHandler.MyGAEB.GaebFormatType == InfoClass.GAEBType.GAEB90)
									{
										loadStatistics = this._myDataHandler.LoadAdditionalOffer(additionalFile, true);
									}
									else
									{
										if (this._myDataHandler.MyGAEB != null)
										{
											this._myDataHandler.MyGAEB.ZeroQty(this._loadStatistics);
										}
										loadStatistics = this._myDataHandler.OpenX31File(additionalFile);
									}
									// If the billing file fails fatally, the main document is
									// still shown, but result stays null, so callers cannot tell
									// this case apart from a failed open.
									if (loadStatistics.HasFatalErrors())
									{
										ShowFatalErrors(loadStatistics);
										SetUIAfterOpen(true, null, false, true);
									}
									else
									{
										// The billing file's messages are merged into the main
										// statistics before the validation report is built, so one
										// report covers both files.
										this._loadStatistics.AddRange(loadStatistics);
										SetUIAfterOpen(true, null, false, true);
										this.RibbonNavigate.IsSelected = true;
										result = new bool?(false);
										BuildAndShowValidationProtokoll(true);
									}
								}
								else
								{
									SetUIAfterOpen(true, null, false, true);
									this.RibbonNavigate.IsSelected = true;
									result = new bool?(true);
								}
							}
							else
							{
								SetUIAfterOpen(true, null, false, true);
								this.RibbonNavigate.IsSelected = true;
								result = new bool?(true);
							}
						}
						else
						{
							ShowFatalErrors(this._loadStatistics);
						}
					}
				}
			}
			catch (Exception ex2)
			{
				WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "OpenFile", ex2);
			}
			return result;
		}

		/// <summary>
		/// Returns true only when the vendor block holds a key that is valid, within its time
		/// limit, passes the version check and differs from the current key. That key then becomes
		/// the current and active key. An invalid key either shows a message box (withUI) or, only
		/// when withUI is false, adds warning W2186 to statsToAddErrors.
		/// </summary>
		public bool ReadLicenseFromVendorBlock(bool withUI, WinGAEB.LoadStatistics.LoadStatistics statsToAddErrors = null)
		{
			bool result = false;
			if (this._myDataHandler != null && this._myDataHandler.MyGAEB != null && this._myDataHandler.MyGAEB.VendorBlock != null && !string.IsNullOrEmpty(this._myDataHandler.MyGAEB.VendorBlock.LicenseKey))
			{
				LicenseKey licenseKey = new LicenseKey(this._myDataHandler.MyGAEB.VendorBlock.LicenseKey, null, false);
				if (licenseKey.ValidLicense && licenseKey.TimeLimitCheck() && licenseKey.VersionCheck())
				{
					// Re-opening a document with the key already in use changes nothing and
					// returns false.
					if (licenseKey != WinGAEBGlobals.CopyProtection.CurrentKey)
					{
						WinGAEBGlobals.CopyProtection.CurrentKey = licenseKey;
						this._activeLicenseKey = licenseKey;
						result = true;
						// The key is added to the in-memory list and to the persisted license list
						// only if it is not already there, so repeated opens do not create
						// duplicates.
						if (!this._Licenses.Contains(licenseKey))
						{
							this._Licenses.Add(licenseKey);
						}
						LicenseString licenseString = new LicenseString();
						licenseString.LicenseKey = licenseKey.ToString();
						if (!WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.LicenseKeys.Contains(licenseString))
						{
							WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.LicenseKeys.Add(licenseString);
						}
						if (withUI)
						{
							this.ActiveLicenseTB.Text = this._activeLicenseKey.AGANIdentifier;
							string caption = "Hinweis";
							string message = string.Format("In dem LV ist ein Lizenzschlüssel enthalten: {0}\r\nDieser wird ab sofort verwendet.", licenseKey.AGANIdentifier);
							MessageBox.Show(this, message, caption, MessageBoxButton.OK);
						}
						// Only unsalted keys become the persisted active key. Saving one also
						// switches off viewer-only mode. Salted keys stay in memory and
						// CloseCommandHandler removes them again.
						if (this._activeLicenseKey != null && !this._activeLicenseKey.Salted)
						{
							WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.IsViewerOnly = false;
							WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.ActiveLicenseKey = new LicenseString();
							WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.ActiveLicenseKey.LicenseKey = this._activeLicenseKey.Key;
							WinGAEBGlobals.SettingsManager.SaveApplicationSettings();
						}
					}
				}
				else if (withUI)
				{
					string caption2 = "Ladevorgang";
					// When the key carries no identifier, the raw key text from the vendor block
					// is shown instead.
					string identifier = string.IsNullOrEmpty(licenseKey.AGANIdentifier) ? this._myDataHandler.MyGAEB.VendorBlock.LicenseKey : licenseKey.AGANIdentifier;
					string message2 = string.Format("In dem LV ist ein ungültiger Lizenzschlüssel enthalten: {0} \r\nDieser wird nicht verwendet.", identifier);
					MessageBox.Show(this, message2, caption2, MessageBoxButton.OK);
				}
				else if (statsToAddErrors != null)
				{
					string value = "In dem LV ist ein ungültiger Lizenzschlüssel enthalten. Dieser wird nicht verwendet";
					tMessage newTMessage = new tMessage("W2186", "WinGAEBMainWindow", "WinGAEB.WinGAEBMainWindow", "ReadLicenseFromVendowBlock()", "Warning", "In dem LV ist ein ungültiger Lizenzschlüssel", value, null);
					statsToAddErrors.MessagesAward.AddWarning(newTMessage);
				}
			}
			return result;
		}

		/// <summary>
		/// Every caller in this file passes showLoadStatisticsWindow as false, so the statistics
		/// window opens only for other callers. readLicense makes this method apply the vendor
		/// block key with message boxes.
		/// </summary>
		private void SetUIAfterOpen(bool bSetVisibilities = true, WinGAEB.LoadStatistics.LoadStatistics moreActualStats = null, bool showLoadStatisticsWindow = true, bool readLicense = true)
		{
			if (readLicense)
			{
				this.ReadLicenseFromVendorBlock(true, null);
			}
			// In read-only mode, or for a DA8 1256 document, external D84 writing is allowed only
			// when Excel import/export is licensed and an editable DA86 is loading. Every other
			// document always allows it. SaveCanExecuteHandler reads this flag.
			if (WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.ReadOnly) || (this._myDataHandler.CurrentMainFile != null && this._myDataHandler.MyGAEB != null && this._myDataHandler.MyGAEB.IsDA8_1256_() == true))
			{
				if (WinGAEBGlobals.CopyProtection.ExcelImportExport && WinGAEBGlobals.LoadingEditableDA86)
				{
					WinGAEBGlobals.CopyProtection.D84WriteAllowedExternal = true;
				}
				else
				{
					WinGAEBGlobals.CopyProtection.D84WriteAllowedExternal = false;
				}
			}
			else
			{
				WinGAEBGlobals.CopyProtection.D84WriteAllowedExternal = true;
			}
			this.SetApplicationTitle();
			this.UpdateRecentDocumentList();
			// Resets the shared progress counter and puts every visibility cache back to its
			// defaults before one of them is picked again below.
			this._currentProgress = 0;
			foreach (SingleVisibilityCache current in this._visibilityCaches.Values)
			{
				current.ApplyDefaults();
			}
			this.OpenEntriesBtn.IsChecked = new bool?(false);
			this.BidderDataIndexBtn.IsChecked = new bool?(false);
			this.FilledEntriesBtn.IsChecked = new bool?(false);
			this.MainMenu.IsDropDownOpen = false;
			if (showLoadStatisticsWindow)
			{
				ErrorWindow errorWindow = null;
				if (moreActualStats != null)
				{
					// Silent mode shows no window. A window appears only when there are info or
					// warning messages. The file name falls back from the last loaded file to the
					// additional file to the main file.
					if (!WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.Silent) && (moreActualStats.HasInfo() || moreActualStats.HasWarnings()))
					{
						errorWindow = new ErrorWindow(moreActualStats, moreActualStats.Last_file_loaded ?? this._myDataHandler.CurrentAdditionalFile ?? this._myDataHandler.CurrentMainFile);
					}
				}
				else if (this._loadStatistics != null && !WinGAEBGlobals.AppArgs.HasFlag(ApplicationArguments.Silent) && (this._loadStatistics.HasInfo() || this._loadStatistics.HasWarnings()))
				{
					errorWindow = new ErrorWindow(this._loadStatistics, this._myDataHandler.CurrentMainFile);
				}
				if (errorWindow != null)
				{
					errorWindow.Owner = this;
					errorWindow.Topmost = true;
					errorWindow.ShowDialog();
				}
			}
			this.SetView(Views.LVView);
			this.LVView.Focus();
			// A fresh serializer is built over the current DataContext after each open. The tree
			// is fully expanded here, and only leaf nodes are collapsed again at the end, after
			// the left tree is bound.
			this._markupSerializer = new MarkupElementSerializer(this._myDataHandler.DataContext);
			this._myDataHandler.DataContext.ExpandAll();
			if (bSetVisibilities)
			{
				// In the MastAgree sub-state the bid up/down view is used. The four toggle buttons
				// are set again after UpdateVisibilitiesFromCache so they end in this state
				// whatever that call changed.
				if (WinGAEBGlobals.CurrentSubState == SubState.MastAgree)
				{
					this.ShowAllBtn.IsChecked = new bool?(false);
					this.PosListBtn.IsChecked = new bool?(false);
					this.EndCompilationBtn.IsChecked = new bool?(false);
					this.ShowBidUpDownBtn.IsChecked = new bool?(true);
					this.SetCurrentVisibilityCache(SingleVisibilityCache.Cache.BidUpDown, false);
					// Runs only when EmptyBidderComment is present in the cache's editable element
					// mask.
					if ((this._currentVisibilityCache.EditableMarkupElementType & EditableMarkupElementType.EmptyBidderComment) == EditableMarkupElementType.EmptyBidderComment)
					{
						SingleVisibilityCache currentVisibilityCache = this._currentVisibilityCache;
						currentVisibilityCache.EditableMarkupElementType = currentVisibilityCache.EditableMarkupElementType - 1;
					}
					this.UpdateVisibilitiesFromCache();
					this.ShowAllBtn.IsChecked = new bool?(false);
					this.PosListBtn.IsChecked = new bool?(false);
					this.EndCompilationBtn.IsChecked = new bool?(false);
					this.ShowBidUpDownBtn.IsChecked = new bool?(true);
				}
				else
				{
					this.ShowAllBtn.IsChecked = new bool?(true);
					this.PosListBtn.IsChecked = new bool?(false);
					this.EndCompilationBtn.IsChecked = new bool?(false);
					this.ShowBidUpDownBtn.IsChecked = new bool?(false);
					// Picks the starting view: editable DA86 uses AllElementsNoDetailsPlus,
					// documents with an X86 bill marker use AllElementsNoDetails, and all others
					// use All.
					if (WinGAEBGlobals.LoadingEditableDA86)
					{
						this.SetCurrentVisibilityCache(SingleVisibilityCache.Cache.AllElementsNoDetailsPlus, false);
					}
					else if (this._myDataHandler.MyGAEB != null && this._myDataHandler.MyGAEB.ContainsX86BillMarker())
					{
						this.SetCurrentVisibilityCache(SingleVisibilityCache.Cache.AllElementsNoDetails, false);
					}
					else
					{
						this.SetCurrentVisibilityCache(SingleVisibilityCache.Cache.All, false);
						if ((this._currentVisibilityCache.EditableMarkupElementType & EditableMarkupElementType.EmptyBidderComment) == EditableMarkupElementType.EmptyBidderComment)
						{
							SingleVisibilityCache currentVisibilityCache = this._currentVisibilityCache;
							currentVisibilityCache.EditableMarkupElementType = currentVisibilityCache.EditableMarkupElementType - 1;
						}
					}
					this.UpdateVisibilitiesFromCache();
					this.ShowAllBtn.IsChecked = new bool?(true);
					this.PosListBtn.IsChecked = new bool?(false);
					this.EndCompilationBtn.IsChecked = new bool?(false);
					this.ShowBidUpDownBtn.IsChecked = new bool?(false);
				}
			}
			else
			{
				// Without bSetVisibilities the current cache type is kept but applied again to the
				// new document.
				this.SetCurrentVisibilityCache(this._currentVisibilityCache.CacheType, false);
			}
			this.SetPositionDetailButtons();
			LVItemBuilderManager.SetCurrentItemBuilder("UIItemBuilder");
			// The item builder's maximum width follows the list view's content width, so it must
			// be set before ItemsSource, which builds the items.
			LVItemBuilderManager.GetItemBuilder("UIItemBuilder").MaxWidth = this.LVView.MaxContentWidth;
			this.LVView.ItemsSource = this._markupSerializer;
			// Only a DataContext with at least one child gets a highlighted first block. An empty
			// document leaves nothing selected.
			if (this._myDataHandler.DataContext != null && this._myDataHandler.DataContext.Children.Count > 0)
			{
				this.LVView.HighlightFirstBlock();
			}
			// DA86 documents relabel the offer commands as billing (Abrechnung, X31) commands.
			// With an editable DA86 the bidder comment button is labelled as measurement text. All
			// other documents get the offer (Angebot) wording.
			if (this._myDataHandler.CurrentMainFile != null && this._myDataHandler.MyGAEB != null && this._myDataHandler.MyGAEB.IsDA86() == true)
			{
				this.SaveOfferBtn.Header = "Abrechnung (X31) speichern";
				this.SaveOfferBtn.ToolTip = "Die erfassten Mengen als separate Datei (X31) speichern";
				this.SaveOfferBtnAs.Header = "Abrechnung (X31) speichern unter";
				this.SaveOfferBtnAs.ToolTip = "Die erfassten Abrechnungsmengen unter anderem Namen speichern";
				this.LoadAdditionalOfferBtn.Header = "Abrechnungsmengen dazuladen";
				this.LoadAdditionalOfferBtn.ToolTip = "Abrechnungsmengen (X31 oder X86) zum geöffneten Auftrags-LV (X86) dazuladen";
				this.LoadAdditionalBtn.Label = "Abrechnung dazuladen";
				this.LoadAdditionalBtn.ToolTip = "Abrechnungsmengen (X31 oder X86) zum geöffneten Auftrags-LV (X86) dazuladen";
				this.ValidateQuoteBtn.Label = "Abrechnung prüfen";
				this.ValidateQuoteBtn.ToolTip = "Zeigt eine protokollarische Zusammenfassung der geladenen Abrechnung.";
				if (WinGAEBGlobals.LoadingEditableDA86)
				{
					this.BidderCommentBtn.ToolTip = "Messtext";
					this.SendOfferBtn.Header = "Abrechnung (X31) per Email versenden";
					this.SendOfferBtn.ToolTip = "Das erstellte Abrechnungs-LV (X86) als Anlage an eine E-Mail anhängen";
				}
				else
				{
					this.BidderCommentBtn.ToolTip = "Bieterkommentar";
					this.SendOfferBtn.Header = "Abrechnungs-LV (X86) per Email versenden";
					this.SendOfferBtn.ToolTip = "Das erstellte Abrechnungs-LV (X86) als Anlage an eine E-Mail anhängen";
				}
			}
			else
			{
				this.SaveOfferBtn.Header = "Angebot speichern";
				this.SaveOfferBtn.ToolTip = "Das erstellte Angebot speichern";
				this.SaveOfferBtnAs.Header = "Angebot speichern unter";
				this.SaveOfferBtnAs.ToolTip = "Das erstellte Angebot unter anderem Namen speichern";
				this.SendOfferBtn.Header = "Angebot per Email versenden";
				this.SendOfferBtn.ToolTip = "Das erstellte Angebot als Anlage an eine E-Mail anhängen";
				this.LoadAdditionalOfferBtn.Header = "Angebot dazuladen";
				this.LoadAdditionalOfferBtn.ToolTip = "Angebotsdaten (DA84 oder csv) zur geöffneten Angebotsaufforderung (DA83) dazuladen";
				this.LoadAdditionalBtn.Label = "Angebot dazuladen";
				this.LoadAdditionalBtn.ToolTip = "Angebotsdaten (DA84 oder csv) zur geöffneten Angebotsaufforderung (DA83) dazuladen";
				this.BidderCommentBtn.ToolTip = "Bieterkommentar";
				this.ValidateQuoteBtn.Label = "Angebot prüfen";
				this.ValidateQuoteBtn.ToolTip = "Zeigt eine protokollarische Zusammenfassung des geladenen Angebotes.";
			}
			// The status labels are bound to the current DataContext's Positions,
			// OpenFillableItems, UpToHereString and SumPriceTreePriceNetAsString, so they update
			// themselves as the data changes.
			Binding binding = new Binding("Positions");
			binding.Source = this._myDataHandler.DataContext;
			this.AllPositionsLabel.SetBinding(TextBlock.TextProperty, binding);
			Binding binding2 = new Binding("OpenFillableItems");
			binding2.Source = this._myDataHandler.DataContext;
			this.OpenPositionsLabel.SetBinding(TextBlock.TextProperty, binding2);
			Binding binding3 = new Binding("UpToHereString");
			binding3.Source = this._myDataHandler.DataContext;
			this.SumPricesToHereLabel.SetBinding(TextBlock.TextProperty, binding3);
			Binding binding4 = new Binding("SumPriceTreePriceNetAsString");
			binding4.Source = this._myDataHandler.DataContext;
			this.SumPricesLabel.SetBinding(TextBlock.TextProperty, binding4);
			this.LeftTree.ItemTemplate = (DataTemplate)this.FindResource("DataClassTreeNode");
			this.LeftTree.ItemContainerStyle = (Style)this.FindResource("DataClassTreeItem");
			this.LeftTree.ItemsSource = this._myDataHandler.DataContext.Children;
			// Sets a static flag on MarkupElement, so it affects all markup elements, not just
			// this document's.
			MarkupElement.MainWindowNeedsNotify = true;
			this._myDataHandler.DataContext.CollapseLeafs();
		}

		public void MyDragEnter(object sender, DragEventArgs e)
		{
			// Only file drops get the copy cursor. Any other data is refused.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effects = DragDropEffects.Copy;
				return;
			}
			e.Effects = DragDropEffects.None;
		}

		public void MyDrop(object sender, DragEventArgs e)
		{
			if (e.Data is DataObject && ((DataObject)e.Data).ContainsFileDropList())
			{
				// Only the first dropped file is opened. The loop breaks after one pass, and
				// further files are ignored.
				foreach (string filePath in ((DataObject)e.Data).GetFileDropList())
				{
					this.OpenFile(filePath, null, true);
					break;
				}
			}
		}

		/// <summary>
		/// Sets e.Handled to true only when the document was really closed, and to false when the
		/// user cancelled or the chosen save did not succeed. OpenDA86FileForEditing depends on
		/// this.
		/// </summary>
		private void CloseCommandHandler(object sender, RoutedEventArgs e)
		{
			bool doClose = true;
			// Salted licenses are dropped when a document closes. If the current key was one of
			// them, the license list is reloaded and the active license label refreshed or
			// cleared.
			bool licensesRemoved = CopyProtectionCheck.RemoveSaltedLicenses(this._Licenses);
			if (licensesRemoved && WinGAEBGlobals.CopyProtection.CurrentKey.Salted)
			{
				this.LoadLicenses(null);
				if (this._activeLicenseKey != null)
				{
					this.ActiveLicenseTB.Text = this._activeLicenseKey.AGANIdentifier;
				}
				else
				{
					this.ActiveLicenseTB.Text = "";
				}
			}
			// Unedited documents close without asking. Yes saves and closes only if the save set
			// Handled, No closes and drops the changes, and Cancel keeps the document open.
			if (this._myDataHandler.MyGAEB != null && this._myDataHandler.DataContext.Edited)
			{
				MessageBoxResult messageBoxResult = MessageBox.Show(this, "Soll das Dokument gespeichert werden?", "Frage", MessageBoxButton.YesNoCancel);
				if (messageBoxResult != MessageBoxResult.Cancel)
				{
					if (messageBoxResult == MessageBoxResult.Yes)
					{
						// The same event args are passed on, so the save handler's Handled value
						// decides whether closing goes ahead.
						this.SaveCommandHandler(sender, e);
						if (!e.Handled)
						{
							doClose = false;
						}
					}
				}
				else
				{
					doClose = false;
				}
			}
			if (doClose)
			{
				this._myDataHandler.Close();
				this.LVView.ItemsSource = null;
				this.LeftTree.ItemsSource = null;
				this._markupSerializer = null;
				this.SetApplicationTitle();
				// Counts and sums are reset to zero, the first two in the current culture's
				// currency format and the sums with two decimals, for example "0.00".
				this.AllPositionsLabel.Text = string.Format("{0:C}", 0);
				this.OpenPositionsLabel.Text = string.Format("{0:C}", 0);
				this.SumPricesToHereLabel.Text = string.Format("{0:F2}", 0.0);
				this.SumPricesLabel.Text = string.Format("{0:F2}", 0.0);
				this._currentProgress = 0;
				// The no-license start view is used only when no license keys are stored and the
				// settings say viewer-only.
				if (WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.LicenseKeys.Count == 0 && WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.IsViewerOnly)
				{
					this.SetView(Views.StartViewNoLicense);
				}
				else
				{
					this.SetView(Views.StartView);
				}
				this._loadStatistics = null;
				this.SetCurrentVisibilityCache(SingleVisibilityCache.Cache.All, true);
				e.Handled = true;
				bool settingsChanged = false;
				// The quick access toolbar position is written to settings only when it differs
				// from the stored value, so a normal close does not save settings.
				if (this.ribbonBar.ShowQuickAccessToolBarOnTop)
				{
					if (WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.RibbonToolbarPosition != RibbonUnderHeader.Above)
					{
						settingsChanged = true;
						WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.RibbonToolbarPosition = RibbonUnderHeader.Above;
					}
				}
				else if (WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.RibbonToolbarPosition != RibbonUnderHeader.Under)
				{
					settingsChanged = true;
					WinGAEBGlobals.SettingsManager.WinGAEBApplicationSettings.RibbonToolbarPosition = RibbonUnderHeader.Under;
				}
				if (settingsChanged)
				{
					WinGAEBGlobals.SettingsManager.SaveApplicationSettings();
				}
				// Drops the references to the validation report document and its click handler so
				// they are not reused with the next document.
				this._validationWindowDocument = null;
				this._validationWindowDocumentEvent = null;
				this._validationWindowDocumentClickEventHandler = null;
				return;
			}
			e.Handled = false;
		}

		/// <summary>
		/// Returns _saveBidCom unchanged unless the license allows bidder comments and the
		/// document's ShowBidcomm is exactly false. In that case the user decides, and No returns
		/// false.
		/// </summary>
		private bool BidComSaveCheck()
		{
			bool result = this._saveBidCom;
			if (result && WinGAEBGlobals.CopyProtection.BidderCommentAllowed && this._myDataHandler.MyGAEB.ShowBidcomm == false && MessageBox.Show(this, "Für diese Leistungsverzeichnis ist kein Bieterkommentar erwünscht. Sollen die Bieterkommentare dennoch in die Angebotsdatei geschrieben werden?", "Frage", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// True when the document's bidder name (ANName) is null or empty.
		/// </summary>
		private bool BidderNameEmptyCheck()
		{
			return string.IsNullOrEmpty(this._myDataHandler.MyGAEB.ANName);
		}

		private void SaveCommandHandler(object sender, RoutedEventArgs e)
		{
			// Saving needs either the D84 write right or an editable DA86. Otherwise the license
			// window is shown and Handled is still set to true, so a close that asked to save goes
			// on and closes.
			if (WinGAEBGlobals.CopyProtection.D84WriteAllowed || WinGAEBGlobals.LoadingEditableDA86)
			{
				// Documents that need a new name go through the Save As handler, which then
				// decides Handled.
				if (this._myDataHandler.SaveAsNeeded)
				{
					this.SaveAsCommandHandler(sender, e);
				}
				else
				{
					if (!WinGAEBGlobals.LoadingEditableDA86)
					{
						this.BidComSaveCheck();
					}
					string saveMessage;
					// Handled becomes true only on a successful save. Any message from the save is
					// shown either way, for example a failure reason or a notice after success.
					if (this._myDataHandler.Save(this._myDataHandler.SaveDA84FileAsCompound, out saveMessage))
					{
						e.Handled = true;
					}
					if (saveMessage != null)
					{
						string caption = "Aufmaß speichern";
						string message = saveMessage;
						MessageBox.Show(this, message, caption);
					}
				}
				this.SetApplicationTitle();
				this.LVView.FocusElement();
				return;
			}
			WinGAEBMainWindow.StaticShowNeedsLicenseWindow(false, "Im Viewer-Modus können Sie keine Angebote speichern.");
			e.Handled = true;
		}

		/// <summary>
		/// Save is enabled only while a file is open. It then follows the external D84 write flag
		/// set in SetUIAfterOpen, or an editable DA86.
		/// </summary>
		private void SaveCanExecuteHandler(object sender, CanExecuteRoutedEventArgs e)
		{
			if (this._myDataHandler != null && this._myDataHandler.IsFileOpen)
			{
				e.CanExecute = (WinGAEBGlobals.CopyProtection.D84WriteAllowedExternal || WinGAEBGlobals.LoadingEditableDA86);
				return;
			}
			e.CanExecute = false;
		}
	}
}
