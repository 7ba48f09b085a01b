/*
 * Holds all user-visible program settings as one XmlSerializer-mapped object and merges another
 * instance into it field by field. Apply compares each value with the incoming one and copies what
 * differs. Only when asked to fire events does it raise ApplicationSettingsChanged once, then
 * SettingsChangedCurrency if the currency strings changed. AddLicenses appends new license entries
 * and, through reflection, copies each property marked with GetFromLicenseFileAttribute whose
 * Specified flag is set in the source. Several optional values pair with a Specified flag telling
 * whether the value is present; the nullable dialog properties show such a pair as one value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;

namespace WinGAEB.Settings
{
    /// <summary>
    /// Settingsklasse für alle anzeigbaren Einstellungen.
    /// <para>Das Programm hat unter ApplicationSettings eine aktuelle Einstellung,
    /// die zuletzt auch verwendet wird. Außerdem hat es ein individuelles Einstellungsobjekt
    /// für den Dialog, da der Dialog auch per Cancel geschlossen werden kann.
    /// </para>
    /// </summary>
    public class ApplicationSettings : DependencyObject
    {
        /// <summary>
        /// Raised by ConfigurationChanged; XmlIgnore keeps this public delegate field out of
        /// serialization.
        /// </summary>
        [XmlIgnore]
        public SettingsChanged ApplicationSettingsChanged;
        /// <summary>
        /// Raised by CurrencyChanged, which Apply calls only after a changed CurrencyStrings has
        /// been merged with events enabled.
        /// </summary>
        [XmlIgnore]
        public SettingsChanged SettingsChangedCurrency;
        public delegate void SettingsChanged();

        #region CurrencyStrings
        /// <summary>
        /// Tells Apply where the incoming settings come from; Apply only treats DialogToApp
        /// differently, copying a changed contact address into the matching license entry.
        /// </summary>
        public enum SettingsSetDirection
        {
            NotDefined,
            /// <summary>
            /// von WinGAEBSettings.xml in TreeView (WinGAEBApplicationSettings)
            /// </summary>
            FileToApp,
            /// <summary>
            /// von TreeView in Currency (Initialisierung des Einstellgsdialogs)
            /// </summary>
            AppToDialog,
            /// <summary>
            /// vom Currency in TreeView und Speicherung in Datei (incl. Ereignisaufruf für Textänderungen)
            /// </summary>
            DialogToApp,

        };

        #endregion

        public ApplicationSettings()
        {
            // The tax rates get defaults while their Specified flags stay off, so a fresh object
            // counts as having no rate until one is set or loaded.
            VAT = 19.0;
            VATSpecified = false;


            ReducedVAT = 7.0;
            ReducedVATSpecified = false;


            Currency = Currency.EUR;
            CurrencyStrings = new CurrencyStrings("EUR");

            CurrenciesStrings = new List<CurrencyStrings>();

            LicenseKeys = new List<LicenseString>();
            ActiveLicenseKey = new LicenseString();

            RecentDocumentManager = new RecentDocumentManager();
            ShowShortTextInTree = true;
            RibbonToolbarPosition = 0;
            ExcelExportOptions = ExportType.Kurztext | ExportType.Menge | ExportType.Einheit | ExportType.Gesamtpreis;

            IsViewerOnly = false;
            UseMailAddressFromAward = false;

            X84ContainsLV = true;

            NoUniformPriceConfirmation = false;

            LastFileOpenFilterUsed = 3;

            GAEB90InsistComplTSBField = true;

            FernwartungErlaubt = true;

            CTR = new CTRAddress();

            // Backing fields are set directly so the setters' ConfigurationChanged calls are
            // skipped during construction.
            _checkForUpdates = true;
            _lastCheckForUpdates = DateTime.MinValue;
            LastCheckForUpdatesSpecified = false;
            _defaultGAEBProgramCheck = true;
            DefaultGAEBProgramCheckSpecified = false;
            // Any change reported by the recent-documents list reaches ApplicationSettingsChanged,
            // which SettingsManager answers by saving the settings file.
            RecentDocumentManager.SettingsChanged += new RecentDocumentManager.SettingsChangedType(ConfigurationChanged);
        }

        #region VAT
        /// <summary>
        /// Mehrwertsteuer, standardmäßig 19%
        /// </summary>
        public double VAT { get; set; }

        /// <summary>
        /// Wird nicht in Einzelpreisen angewendet
        /// </summary>
        [XmlIgnore]
        public bool VATSpecified { get; set; }

        /// <summary>
        /// Nullable view of VAT plus VATSpecified for the settings dialog: it reads null when
        /// unspecified; assigning 16.0 stores VAT 16.0 with the flag on, and assigning null sets
        /// VAT to 0.0 with the flag off.
        /// </summary>
        [XmlIgnore]
        public double? VATSettingsDialog
        {
            get { return VATSpecified ? VAT : (double?)null; }
            set
            {
                if (value.HasValue)
                {
                    VAT = value.Value;
                    VATSpecified = true;
                }
                else
                {
                    VAT = 0.0;
                    VATSpecified = false;
                }
            }
        }
        #endregion
       
        #region Reduzierter Steuersatz
        /// <summary>
        /// Mehrwertsteuer, standardmäßig 7%
        /// </summary>
        public double ReducedVAT { get; set; }

        /// <summary>
        /// Wird nicht in Einzelpreisen angewendet
        /// </summary>
        [XmlIgnore]
        public bool ReducedVATSpecified { get; set; }

        /// <summary>
        /// Settingsklasse kann auch ohne Wert mit null sein, falls kein Wert vorhanden ist.
        /// </summary>
        [XmlIgnore]
        public double? ReducedVATSettingsDialog
        {
            // Same pairing as VATSettingsDialog: null means ReducedVAT 0.0 and unspecified.
            get { return ReducedVATSpecified ? ReducedVAT : (double?)null; }
            set
            {
                if (value.HasValue)
                {
                    ReducedVAT = value.Value;
                    ReducedVATSpecified = true;
                }
                else
                {
                    ReducedVAT = 0.0;
                    ReducedVATSpecified = false;
                }
            }
        }
        #endregion



        /// <summary>
        /// Währung
        /// </summary>
        public Currency Currency { get; set; }
        /// <summary>
        /// Währungstrings
        /// </summary>
        public CurrencyStrings CurrencyStrings { get; set; }

        /// <summary>
        /// These element names fix the XML layout, so changing them makes existing settings files
        /// no longer match this list.
        /// </summary>
        [XmlArray(ElementName = "CurrenciesStrings")]
        [XmlArrayItem(ElementName = "CurrencyStrings")]
        public List<CurrencyStrings> CurrenciesStrings { get; set; }

        #region Copy protection

        /// <summary>
        /// Holds all known license entries; Apply replaces the contents, while AddLicenses only
        /// appends entries not yet contained.
        /// </summary>
        [XmlArray(ElementName = "LicenseKeys")]
        [XmlArrayItem(ElementName = "LicenseString")]
        public List<LicenseString> LicenseKeys { get; set; }

        /// <summary>
        /// Apply compares this entry's LicenseKey with the entries in LicenseKeys to decide which
        /// one receives a changed contact address.
        /// </summary>
        public LicenseString ActiveLicenseKey { get; set; }

        #endregion

        #region IsViewerOnly im Programm aktiv
        /// <summary>
        /// Ansicht aktiv
        /// </summary>
        public bool IsViewerOnly { get; set; }
        #endregion

        /// <summary>
        /// Liste von Dateipfaden
        /// </summary>
        public RecentDocumentManager RecentDocumentManager { get; set; }

        #region ShowShortTextInTree PrintSettingsUI
        /// <summary>
        /// Zeigt für die Knoten im LVTreeView den Kurztext an
        /// </summary>
        public bool ShowShortTextInTree { get; set; }
        #endregion

        #region RibbonToolbarPosition
        /// <summary>
        /// 0=Single Line, 1=Top, 2=Bottom
        /// </summary>
        public int RibbonToolbarPosition { get; set; }
        #endregion

        #region ExcelExportOptions
        /// <summary>
        /// Gibt an was alles beim Excel-Export exportiert wird.
        /// </summary>
        public ExportType ExcelExportOptions
        {
            // Stored in the DependencyProperty rather than a field so WPF bindings see changes;
            // the value is a combination of ExportType flags.
            get { return (ExportType)GetValue(ExcelExportOptionsProperty); }
            set { SetValue(ExcelExportOptionsProperty, value); }
        }

        /// <summary>
        /// Definiert das anzuzeigende Control, in dem die Excel-Export-Settings geändert werden können.
        /// </summary>
        public static readonly DependencyProperty ExcelExportOptionsProperty =
            DependencyProperty.Register("ExcelExportOptions", typeof(ExportType), typeof(ApplicationSettings), new PropertyMetadata());
        #endregion

        public bool UseMailAddressFromAward { get; set; }
				/// <summary>
				/// Always reads false and discards assigned values, and the ShouldSerialize method
				/// returning false keeps XmlSerializer from writing the element.
				/// </summary>
				public bool NoUniformPriceConfirmation {
					get {
						return false;
					}
					set {}
				}
				public bool ShouldSerializeNoUniformPriceConfirmation() {
					return false;
				}
					

        public bool X84ContainsLV { get; set; }

			/// <summary>
			/// LoadApplicationSettings turns a loaded 0 into 3 before Apply copies it.
			/// </summary>
			public int		LastFileOpenFilterUsed { get ; set ; }
			public bool		GAEB90InsistComplTSBField {get ; set ; }

        /// <summary>
        /// Fernwartung erlaubt
        /// </summary>
        [GetFromLicenseFileAttribute]
        public bool FernwartungErlaubt { get; set; }

        /// <summary>
        /// Follows XmlSerializer's Specified convention; AddLicenses copies FernwartungErlaubt from
        /// a license file only if this flag is true there.
        /// </summary>
        [XmlIgnore]
        public bool FernwartungErlaubtSpecified { get; set; }

        /// <summary>
        /// Gewerk, Firma,...
        /// </summary>
        public CTRAddress CTR { get; set; }

        public string WingaebVersion { get; set; }
        public string WingaebPath { get; set; }

        #region Update section

        bool _checkForUpdates;
        /// <summary>
        /// AddLicenses copies this from a license file through the setter, so a differing value
        /// there also raises ConfigurationChanged.
        /// </summary>
        [GetFromLicenseFileAttribute]
        public bool CheckForUpdates
        {
            get
            {
                return _checkForUpdates;
            }
            set
            {
                // Only a real change raises ConfigurationChanged, so assigning the current value
                // causes no save.
                if (value != _checkForUpdates)
                {
                    _checkForUpdates = value;
                    this.ConfigurationChanged();
                }
            }
        }
        [XmlIgnore]
        public bool CheckForUpdatesSpecified { get; set; }

        DateTime _lastCheckForUpdates;
        public DateTime LastCheckForUpdates
        {
            get
            {
                return _lastCheckForUpdates;
            }
            set
            {
                // The time of day is dropped: any time on the stored day changes nothing, while a
                // time on another day stores that day at midnight and raises ConfigurationChanged.
                if (value.Date != _lastCheckForUpdates)
                {
                    _lastCheckForUpdates = value.Date;
                    this.ConfigurationChanged();
                }
            }
        }
        [XmlIgnore]
        public bool LastCheckForUpdatesSpecified { get; set; }

        bool _defaultGAEBProgramCheck;
        public bool DefaultGAEBProgramCheck
        {
            get
            {
                return _defaultGAEBProgramCheck;
            }
            set
            {
                if (value != _defaultGAEBProgramCheck)
                {
                    _defaultGAEBProgramCheck = value;
                    // Marks the value as present so Apply on another object will take it over.
                    this.DefaultGAEBProgramCheckSpecified = true;
                    this.ConfigurationChanged();
                }
            }
        }

        [XmlIgnore]
        public bool DefaultGAEBProgramCheckSpecified { get; set; }
        #endregion

        /// <summary>
        /// Merges newSettings into this object without replacing it, so event subscribers stay
        /// attached. Each differing field sets bConfigChanged; a changed CurrencyStrings also sets
        /// bCurrencyChanged. With fireChangeEvent true, ConfigurationChanged runs once at the end,
        /// followed by CurrencyChanged if needed; with false nothing is raised, as when loading
        /// from a file.
        /// </summary>
        public void Apply(ApplicationSettings newSettings, bool fireChangeEvent, SettingsSetDirection setDirection)
        {
            bool bConfigChanged = false;
            bool bCurrencyChanged = false;

            #region VAT
            // Example: this holds VAT 19.0 unspecified and newSettings holds 16.0 specified; the
            // else branch copies 16.0, sets the flag and counts as a change.
            if (newSettings.VATSpecified)
            {
                if (VATSpecified)
                {
                    if (VAT != newSettings.VAT)
                    {
                        VAT = newSettings.VAT;
                        bConfigChanged = true;
                    }
                }
                else
                {
                    VAT = newSettings.VAT;
                    VATSpecified = true;
                    bConfigChanged = true;
                }
            }
            else if (VATSpecified)
            {
                // An unspecified incoming VAT only clears the flag; the old number stays in VAT.
                VATSpecified = false;
                bConfigChanged = true;
            }
            #endregion

            #region ReducedVAT
            if (newSettings.ReducedVATSpecified)
            {
                if (ReducedVATSpecified)
                {
                    if (ReducedVAT != newSettings.ReducedVAT)
                    {
                        ReducedVAT = newSettings.ReducedVAT;
                        bConfigChanged = true;
                    }
                }
                else
                {
                    ReducedVAT = newSettings.ReducedVAT;
                    ReducedVATSpecified = true;
                    bConfigChanged = true;
                }
            }
            else if (ReducedVATSpecified)
            {
                ReducedVATSpecified = false;
                bConfigChanged = true;
            }
            #endregion

            #region Währung
            if (Currency != newSettings.Currency)
            {
                Currency = newSettings.Currency;
                bConfigChanged = true;
            }
            // A differing CurrencyStrings is the only change that also leads to CurrencyChanged.
            if (CurrencyStrings != newSettings.CurrencyStrings)
            {
                CurrencyStrings = newSettings.CurrencyStrings;
                bConfigChanged = true;
                bCurrencyChanged = true;
            }

            // Only a different Count triggers the copy; lists of equal length stay as they are,
            // even with different entries.
            if (CurrenciesStrings != null && newSettings.CurrenciesStrings != null)
            {
                if (CurrenciesStrings.Count != newSettings.CurrenciesStrings.Count)
                {
                    CurrenciesStrings.Clear();
                    foreach (CurrencyStrings c in newSettings.CurrenciesStrings)
                    {
                        CurrenciesStrings.Add(c);
                    }
                    bConfigChanged = true;
                }
            }
            else if (CurrenciesStrings != null && newSettings.CurrenciesStrings == null)
            {
                bConfigChanged = CurrenciesStrings.Count > 0;
                CurrenciesStrings.Clear();
            }
            else if (CurrenciesStrings == null && newSettings.CurrenciesStrings != null)
            {
                bConfigChanged = newSettings.CurrenciesStrings.Count > 0;
                CurrenciesStrings = new List<CurrencyStrings>();
                foreach (CurrencyStrings c in newSettings.CurrenciesStrings)
                {
                    CurrenciesStrings.Add(c);
                }
            }
            else
            {
                // With both lists null, an empty list is created so later code can use
                // CurrenciesStrings without a null check; this is not counted as a change.
                CurrenciesStrings = new List<CurrencyStrings>();
            }
            #endregion

            #region ExcelExportOptions
            if (ExcelExportOptions != newSettings.ExcelExportOptions)
            {
                ExcelExportOptions = newSettings.ExcelExportOptions;
                bConfigChanged = true;
            }
            #endregion

            #region X84ContainsLV
            if (X84ContainsLV != newSettings.X84ContainsLV)
            {
                X84ContainsLV = newSettings.X84ContainsLV;
                bConfigChanged = true;
            }
						#endregion X84ContainsLV

						#region CTR

        	bool bContactChanged = false;
					// A null incoming contact keeps the current one; a differing one is stored
					// through the copy constructor and flagged for the license loop below.
					if (newSettings.CTR != null && CTR != newSettings.CTR) {
						CTR = new CTRAddress(newSettings.CTR);
						bConfigChanged = true;
						bContactChanged = true;
					}
					#endregion CTR

					#region Lizenzschlüssel
					// The list is emptied and refilled from newSettings, so LicenseKeys must not
					// be null; the same-list check keeps the source from being cleared while it is
					// iterated.
					if (newSettings.LicenseKeys != null && LicenseKeys != newSettings.LicenseKeys) {
						LicenseKeys.Clear();
						foreach (LicenseString ls in newSettings.LicenseKeys) {
							if (setDirection == SettingsSetDirection.DialogToApp) {
								// Only for dialog input with a changed contact: the entry holding
								// the active key gets its own copy of the new address, which needs
								// newSettings.ActiveLicenseKey to be non-null.
								if (bContactChanged && ls.LicenseKey == newSettings.ActiveLicenseKey.LicenseKey) {
									ls.CTR = new CTRAddress(CTR);
								}
							}
							LicenseKeys.Add(ls);
            }
            bConfigChanged = true;
					}
#endregion License key

				if (ActiveLicenseKey != newSettings.ActiveLicenseKey) {
					ActiveLicenseKey = newSettings.ActiveLicenseKey;
						bConfigChanged = true;
					}

					if (newSettings.RecentDocumentManager != null)
					{
						// RecentDocumentManager.Apply reports whether it changed anything, and
						// that result counts toward bConfigChanged.
						if (RecentDocumentManager.Apply(newSettings.RecentDocumentManager, fireChangeEvent))
						{
							bConfigChanged = true;
						}
					}

					if (ShowShortTextInTree != newSettings.ShowShortTextInTree)
					{
						ShowShortTextInTree = newSettings.ShowShortTextInTree;
						bConfigChanged = true;
					}

					if (RibbonToolbarPosition != newSettings.RibbonToolbarPosition)
					{
						RibbonToolbarPosition = newSettings.RibbonToolbarPosition;
						bConfigChanged = true;
					}

					if (IsViewerOnly != newSettings.IsViewerOnly)
					{
						IsViewerOnly = newSettings.IsViewerOnly;
						bConfigChanged = true;
					}

            if (UseMailAddressFromAward != newSettings.UseMailAddressFromAward)
            {
                UseMailAddressFromAward = newSettings.UseMailAddressFromAward;
                bConfigChanged = true;
            }

					if (LastFileOpenFilterUsed != newSettings.LastFileOpenFilterUsed) {
						LastFileOpenFilterUsed = newSettings.LastFileOpenFilterUsed;
						bConfigChanged = true;
					}

					if (GAEB90InsistComplTSBField != newSettings.GAEB90InsistComplTSBField)
					{
						GAEB90InsistComplTSBField = newSettings.GAEB90InsistComplTSBField;
						bConfigChanged = true;
					}

					if (FernwartungErlaubt != newSettings.FernwartungErlaubt)
					{
						FernwartungErlaubt = newSettings.FernwartungErlaubt;
						bConfigChanged = true;
					}

					if (CheckForUpdates != newSettings.CheckForUpdates)
					{
						// Backing fields are written directly so the setters do not raise
						// ConfigurationChanged mid-merge; the single event at the end covers them.
						_checkForUpdates = newSettings.CheckForUpdates;
						bConfigChanged = true;
					}
					// Taken over only when the source marks it present, using the value as stored
					// there without the setter's Date step.
					if (newSettings.LastCheckForUpdatesSpecified && LastCheckForUpdates != newSettings.LastCheckForUpdates)
					{
						LastCheckForUpdatesSpecified = true;
						_lastCheckForUpdates = newSettings.LastCheckForUpdates;
						bConfigChanged = true;
					}
					if (newSettings.DefaultGAEBProgramCheckSpecified && DefaultGAEBProgramCheck != newSettings.DefaultGAEBProgramCheck)
					{
						DefaultGAEBProgramCheckSpecified = true;
						_defaultGAEBProgramCheck = newSettings.DefaultGAEBProgramCheck;
						bConfigChanged = true;
					}

					
						// Version and path are refreshed from the running assembly and the EXE
						// path on every Apply, whatever newSettings holds, and do not count as a
						// change.
						this.WingaebVersion = "wingaeb xml Version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
						this.WingaebPath = WinGAEBGlobals.EXE_PATH;



					// ConfigurationChanged comes first, so SettingsManager has saved the file
					// before CurrencyChanged passes the new CurrencyStrings on.
					if (fireChangeEvent){
						if (bConfigChanged)
						{
							ConfigurationChanged();
							if (bCurrencyChanged)
							{
								CurrencyChanged();
							}
						}
					}
			}

		/// <summary>
		/// Lizenzschlüssel, allgemeine Erkennung für Update und Online-Download, allgemeiner Export ohne EP
		/// </summary>
		/// <param name="newSettings"></param>
		/// <returns></returns>
		public bool AddLicenses(ApplicationSettings newSettings)
		{
			// Returns true only if at least one license entry was added; values copied by the
			// reflection pass below do not affect the result. Added entries are marked
			// AddedFromLicenseFile on the caller's own objects, which then go into this list.
			bool bConfigChanged = false;
			if (newSettings.LicenseKeys != null && newSettings.LicenseKeys.Count > 0)
			{
                foreach (LicenseString ls in newSettings.LicenseKeys)
                {
                    // LicenseString's equality decides duplicates, so entries already present are
                    // neither marked nor added again.
                    if (!LicenseKeys.Contains(ls))
                    {
                        ls.AddedFromLicenseFile = true;
                        LicenseKeys.Add(ls);
                        bConfigChanged = true;
                    }
                }
			}
			//Felder aus newSettings in this übernehmen, falls sie mit [GetFromLicenseFile]-Attribut versehen sind.
			System.Reflection.PropertyInfo[] pis = typeof(ApplicationSettings).GetProperties();
			foreach (System.Reflection.PropertyInfo pi in pis)
			{
				object[] attributes = pi.GetCustomAttributes(typeof(GetFromLicenseFileAttribute), false);
				if (attributes.Length > 0)
				{
					// Each property with GetFromLicenseFileAttribute needs a bool companion with
					// the Specified suffix, or GetValue on the null propSpec throws. Example:
					// CheckForUpdates is copied only when CheckForUpdatesSpecified is true in the
					// license file.
					System.Reflection.PropertyInfo propSpec = typeof(ApplicationSettings).GetProperty(pi.Name + "Specified");
					if((bool)propSpec.GetValue(newSettings,null))
					{
						// SetValue goes through the public setter, so CheckForUpdates raises
						// ConfigurationChanged here when its value differs.
						pi.SetValue(this, pi.GetValue(newSettings, null), null);
						propSpec.SetValue(this, true, null);
					}
				}
			}

			return bConfigChanged;
		}


		public void ConfigurationChanged()
		{
			// With no subscribers nothing happens; SettingsManager subscribes its save method
			// here.
			if (ApplicationSettingsChanged != null)
			{
				ApplicationSettingsChanged();
			}
		}


		public void CurrencyChanged()
		{
			// With no subscribers nothing happens; SettingsManager subscribes CurrencyChangedInput
			// here.
			if (SettingsChangedCurrency != null)
			{
				SettingsChangedCurrency();
			}
		}
	}
}
