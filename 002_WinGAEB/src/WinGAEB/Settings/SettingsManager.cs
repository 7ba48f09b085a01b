/*
 * Loads and saves the application settings and the print settings as XML, keeping one instance of
 * each and merging loaded data into it with Apply. The constructor wires
 * ApplicationSettingsChanged to SaveApplicationSettings and the print settings' change event to
 * SavePrintSettings, so each change that raises an event is written to disk at once. LoadSettings
 * prefers the user file under the data root and falls back to the default file beside the
 * executable. It also merges licenses from a separate license file and moves an unreadable file
 * aside with a .defect suffix before trying again. Errors found while loading are kept as message
 * and caption for a later ShowMessageBox call.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Text;
using System.Windows;
using System.IO;
using GaebXmlData;

namespace WinGAEB.Settings
{
    public class SettingsManager
    {
        /// <summary>
        /// Default file beside the executable, read only when the user file at SETTINGS_PATH does
        /// not exist yet.
        /// </summary>
        public static readonly string DEFAULT_SETTINGS_PATH = WinGAEBGlobals.EXE_PATH + "WinGAEBSettings.xml";
        public static readonly string ADDITIONAL_LICENSES_PATH = WinGAEBGlobals.EXE_PATH + "wingaebLizenz.xml";
        /// <summary>
        /// Every save of application settings goes to this file, never to DEFAULT_SETTINGS_PATH.
        /// </summary>
        public static readonly string SETTINGS_PATH = WinGAEBGlobals.WINGAEB_DATA_ROOT_PATH + "WinGAEBSettings.xml";
        public static readonly string PRINT_SETTINGS_PATH = WinGAEBGlobals.WINGAEB_DATA_ROOT_PATH + "WinGAEBPrintSettingsV12.xml";
        public const string SETTINGS_FILE_NAME = "WinGAEBSettings.xml";
        public const string ADDITIONAL_LICENSES_FILE_NAME = "wingaebLizenz.xml";
        public const string PRINT_SETTINGS_FILE_NAME = "WinGAEBPrintSettingsV12.xml";

        /// <summary>
        /// Created once in the constructor and never replaced; loads merge into it so the event
        /// handlers stay attached.
        /// </summary>
        private ApplicationSettings _winGAEBSettings;
        private PrinterSettingsV12 _winGAEBPrinterSettings;

        public string MessageBoxMessage { get; set; }
        public string MessageBoxCaption { get; set; }

        public delegate void CurrencyChangedType(CurrencyStrings newVal);

        /// <summary>
        /// Passes the current CurrencyStrings on to CurrencyChanged when ApplicationSettings raises
        /// SettingsChangedCurrency.
        /// </summary>
        public void CurrencyChangedInput()
        {            
                CurrencyChanged(_winGAEBSettings.CurrencyStrings);
            
        }

        static CurrencyChangedType ht;

        /// <summary>
        /// Starts with an empty handler so CurrencyChangedInput can invoke it without a null check;
        /// listeners add themselves with +=.
        /// </summary>
        public CurrencyChangedType CurrencyChanged = new CurrencyChangedType(delegate(CurrencyStrings newVal)
        {
        });

        public SettingsManager()
        {
            _winGAEBSettings = new ApplicationSettings();
            _winGAEBPrinterSettings = new PrinterSettingsV12();
            _winGAEBSettings.ApplicationSettingsChanged += new ApplicationSettings.SettingsChanged(SaveApplicationSettings);
            _winGAEBSettings.SettingsChangedCurrency += new ApplicationSettings.SettingsChanged(CurrencyChangedInput);
            _winGAEBPrinterSettings.SettingsChanged += new PrinterSettingsV12.SettingsChangedType(SavePrintSettings);

            MessageBoxMessage = null;
            MessageBoxCaption = null;
        }


        public ApplicationSettings WinGAEBApplicationSettings
        {
            get { return _winGAEBSettings; }
        }

        public PrinterSettingsV12 WinGAEBPrinterSettings
        {
            get { return _winGAEBPrinterSettings; }
            set
            {
                // Merges the value through Apply into the existing object instead of replacing it,
                // so the SavePrintSettings subscription stays in place.
                _winGAEBPrinterSettings.Apply(value, true);
            }
        }

        public bool HasErrorMessage
        {
            get
            {
                // Both texts must be set; LoadSettings fills them for a broken file, and nothing
                // here clears them.
                return MessageBoxMessage != null && MessageBoxCaption != null;
            }
        }
        public void ShowMessageBox()
        {
            if (HasErrorMessage)
            {
                MessageBox.Show(MessageBoxMessage, MessageBoxCaption);
            }
        }

        #region Settings processing

        /// <summary>
        /// Einstellungen lesen
        /// </summary>
        public bool LoadSettings()
        {
            // bBackup records that a file was moved aside, and the method then runs again. Because
            // the moved file no longer exists at its old path, the next pass takes a fallback
            // branch, so the repeats end once no file fails. The result is always true.
            bool bBackup = false;

            #region ApplicationSettings
            if (!File.Exists(SETTINGS_PATH))
            {
                #region Erstmalige Ausführung
                if (File.Exists(DEFAULT_SETTINGS_PATH))
                {
                    try
                    {
                        // A file that cannot be parsed makes LoadApplicationSettings throw, which
                        // leads to the catch below.
                        LoadApplicationSettings(DEFAULT_SETTINGS_PATH);

                        if (_winGAEBSettings.CurrenciesStrings.Count == 0)
                        {
                            foreach (string c in CurrencyStrings.DefaultCurrencies())
                            {
                                _winGAEBSettings.CurrenciesStrings.Add(new CurrencyStrings(c));
                            }
                        }
                        ApplicationSettings newSettings = LoadAdditionalLicenses();
                        if (newSettings != null)
                        {
                            _winGAEBSettings.AddLicenses(newSettings);
                        }
                        // Apply ran without events during loading, so the merged result is saved
                        // explicitly, creating the user file.
                        SaveApplicationSettings();
                    }
                    catch
                    {
                        // A broken default file is renamed with the .defect suffix, replacing any
                        // older backup; the repeat pass then finds neither file and uses built-in
                        // defaults.
                        String defectPath = DEFAULT_SETTINGS_PATH + ".defect";
                        if (File.Exists(defectPath))
                            File.Delete(defectPath);
                        File.Move(DEFAULT_SETTINGS_PATH, defectPath);
                        bBackup = true;
                        MessageBoxMessage = "Die Einstellungsdatei ist defekt und kann nicht geladen werden. Es werden die Standardeinstellungen verwendet.";
                        MessageBoxCaption = "Fehler";
                    }
                }
                else
                {
                    /// Es gibt weder eine Einstellungsdatei noch eine Standardeinstellungsdatei.
                    SetWinGAEBApplicationSettingsDefault();
                    ApplicationSettings newSettings = LoadAdditionalLicenses();
                    if (newSettings != null)
                    {
                        _winGAEBSettings.AddLicenses(newSettings);
                    }
                    SaveApplicationSettings();
                }
                #endregion
            }
            else
            {
                //Einstellungen lesen wenn Einstellungsdatei vorhanden
                try
                {
                    LoadApplicationSettings(SETTINGS_PATH);
                    // check records whether loading added defaults or licenses, so the user file
                    // is rewritten only then.
                    bool check = false;

                    
                    if (_winGAEBSettings.CurrenciesStrings.Count == 0)
                    {
                        foreach (string c in CurrencyStrings.DefaultCurrencies())
                            _winGAEBSettings.CurrenciesStrings.Add(new CurrencyStrings(c));
                        check = true;
                    }

									

                    ApplicationSettings newSettings = LoadAdditionalLicenses();
                    if (newSettings != null)
                    {
                        if (_winGAEBSettings.AddLicenses(newSettings))
                        {
                            check = true;
                        }
                    }
                    if (check)
                    {
                        SaveApplicationSettings();
                    }
                }
                catch
                {
                    String defectPath = SETTINGS_PATH + ".defect";
                    if (File.Exists(defectPath))
                        File.Delete(defectPath);
                    File.Move(SETTINGS_PATH, defectPath);
                    bBackup = true;

                    MessageBoxMessage = "Die Einstellungsdatei ist defekt und kann nicht geladen werden.\r\n" +
                                        "Es werden die Standardeinstellungen verwendet.";
                    MessageBoxCaption = "Fehler";
                    // The message names the backup path so the user can find the broken file.
                    MessageBoxMessage += string.Format("\r\nDie defekte Datei wurde gesichert unter: \r\n{0}", defectPath);
                }
            }
            #endregion ApplicationSettings

            #region PrinterSettings
            if (!File.Exists(PRINT_SETTINGS_PATH))
            {
                /// Keine Einstellungsdatei für Druckereinstellungen vorhanden.
                SetWinGAEBPrinterSettingsDefault();

                // Writing the defaults lets later runs take the load branch.
                SavePrintSettings();
            }
            else
            {
                try
                {
                    /// Einstellungsdatei für Druckereinstellungen vorhanden.
                    /// WinGAEBPrintSettingsV12.xml
                    LoadPrinterSettings();
                }
                catch
                {
                    String defectPath = PRINT_SETTINGS_PATH + ".defect";
                    if (File.Exists(defectPath))
                        File.Delete(defectPath);
                    // Same move-aside as above; this message replaces any earlier one from the
                    // application settings.
                    File.Move(PRINT_SETTINGS_PATH, PRINT_SETTINGS_PATH + ".defect");
                    bBackup = true;

                    MessageBoxMessage = "Die Druckeinstellungsdatei ist defekt und kann nicht geladen werden. Es werden die Standardeinstellungen verwendet.";
                    MessageBoxCaption = "Fehler";
                }
            }
            #endregion PrinterSettings

            if (bBackup)
            {
                LoadSettings();
            }
            return true;
        }

        /// <summary>
        /// Returns the license file's settings only when the file exists, loads and holds at least
        /// one license key; otherwise null, so callers skip AddLicenses.
        /// </summary>
        public ApplicationSettings LoadAdditionalLicenses()
        {
            ApplicationSettings settingsForLicensKey = null;
            if (File.Exists(ADDITIONAL_LICENSES_PATH))
            {
                try
                {
                    settingsForLicensKey = LoadSettingsFile(ADDITIONAL_LICENSES_PATH);
                    if (settingsForLicensKey == null || settingsForLicensKey.LicenseKeys == null
                        || settingsForLicensKey.LicenseKeys.Count == 0)
                    {
                        settingsForLicensKey = null;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(string.Format("Problem beim Laden der Lizenzdatei \"{0}\":\r\n{1}",
                                    ADDITIONAL_LICENSES_PATH, StringHelper.Message(e, 3)), "Fehler");
                }
            }
            return settingsForLicensKey;
        }

        /// <summary>
        /// Prüft am Ende nicht und führt Save auch nicht durch
        /// </summary>
        /// <param name="settingsPath"></param>
        private void LoadApplicationSettings(string settingsPath)
        {
            ApplicationSettings loadSettings;
            loadSettings = LoadSettingsFile(settingsPath);
            // A stored filter index of 0 becomes 3, the same default the constructor sets.
            if (loadSettings.LastFileOpenFilterUsed == 0)
            {
                loadSettings.LastFileOpenFilterUsed = 3;
            }
            // FileToApp without events, so nothing is saved or announced while loading.
            _winGAEBSettings.Apply(loadSettings, false, ApplicationSettings.SettingsSetDirection.FileToApp);
        }

        private ApplicationSettings LoadSettingsFile(string settingsPath)
        {
            // Must match the namespace in SaveApplicationSettings, or a saved file no longer reads
            // back.
            const string SettingsNamespace = "http://schemas.datacontract.org/2004/07/WinGAEB.Settings";
            ApplicationSettings loadSettings = null;
            try
            {
                using (XmlTextReader reader = new XmlTextReader(settingsPath))
                {
                    // With no resolver, the reader does not fetch external resources referenced by
                    // the file.
                    reader.XmlResolver = null;
                    System.Xml.Serialization.XmlSerializer ser = 
                        new System.Xml.Serialization.XmlSerializer(typeof(ApplicationSettings), SettingsNamespace);
                    loadSettings = (ApplicationSettings)ser.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                // Errors are shown here and turned into a null result instead of being thrown.
                MessageBox.Show(StringHelper.Message(e, 3), "Fehler beim Öffnen der Datei \"" + settingsPath + "\"",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
                return null;
            }
            return loadSettings;
        }

        /// <summary>
        /// Speichert die Einstellungen von WinGAEB
        /// </summary>
        public void SaveApplicationSettings()
        {
            try
            {
                // Overwrites the user file completely on each call; failures are shown, not
                // thrown, so a change event does not break its caller.
                using (XmlTextWriter writer = new XmlTextWriter(SETTINGS_PATH, Encoding.UTF8))
                {
                    writer.Formatting = System.Xml.Formatting.Indented;
                    const string SettingsNamespace = "http://schemas.datacontract.org/2004/07/WinGAEB.Settings";
                    System.Xml.Serialization.XmlSerializer ser =
                        new System.Xml.Serialization.XmlSerializer(typeof(ApplicationSettings), SettingsNamespace);
                    ser.Serialize(writer, _winGAEBSettings);
                    writer.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Fehler");
            }
        }

        /// <summary>
        /// Druckereinstellungen von WinGAEB laden.
        /// </summary>
        public void LoadPrinterSettings()
        {
            using (XmlTextReader reader = new XmlTextReader(PRINT_SETTINGS_PATH))
            {
                reader.XmlResolver = null;
                // Print settings use DataContractSerializer, unlike the XmlSerializer format of
                // the application settings; passing true makes ReadObject check the root element
                // name.
                DataContractSerializer ser = new DataContractSerializer(typeof(PrinterSettingsV12));
                PrinterSettingsV12 LoadPrinterSettings = (PrinterSettingsV12)ser.ReadObject(reader, true);
                // Merged into the existing instance so the SavePrintSettings handler stays
                // attached.
                _winGAEBPrinterSettings.Apply(LoadPrinterSettings, false);
                reader.Close();
            }
        }

        /// <summary>
        /// Druckereinstellungen von WinGAEB speichern.
        /// </summary>
        public void SavePrintSettings()
        {
            try
            {
                using (XmlTextWriter writer = new XmlTextWriter(PRINT_SETTINGS_PATH, Encoding.UTF8))
                {
                    writer.Formatting = System.Xml.Formatting.Indented;
                    DataContractSerializer ser = new DataContractSerializer(typeof(PrinterSettingsV12));
                    ser.WriteObject(writer, _winGAEBPrinterSettings);
                    writer.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Fehler");
            }
        }

        public void SetWinGAEBApplicationSettingsDefault()
        {
            // VATSpecified is left untouched, so on a fresh object this rate stays unspecified;
            // the currency list below is appended to, not cleared.
            _winGAEBSettings.VAT = 19.0;
            _winGAEBSettings.X84ContainsLV = true;
            // This default set also includes Typ and Einheitspreis, unlike the constructor's
            // default.
            _winGAEBSettings.ExcelExportOptions =
                ExportType.Typ | ExportType.Kurztext | ExportType.Menge | ExportType.Einheit
                | ExportType.Einheitspreis | ExportType.Gesamtpreis;
            _winGAEBSettings.LastFileOpenFilterUsed = 3;

            foreach (string c in CurrencyStrings.DefaultCurrencies())
            {
                _winGAEBSettings.CurrenciesStrings.Add(new CurrencyStrings(c));
            }
        }
        public void SetWinGAEBPrinterSettingsDefault()
        {
            _winGAEBPrinterSettings.LVPart = 1;
            _winGAEBPrinterSettings.BlanketPrint = false;
            _winGAEBPrinterSettings.PreliminaryRemarksBegin = true;
            _winGAEBPrinterSettings.PreliminaryRemarksEnd = true;
            _winGAEBPrinterSettings.SignatureLineEnd = false;
        }

        /// <summary>
        /// aus LV zum LVTreeView
        /// </summary>
        public void SetCurrencyFromLV(CurrencyStrings value)
        {
            // Direct assignment raises no event, so this change is neither saved nor passed to
            // CurrencyChanged until a later save writes the whole object.
            _winGAEBSettings.CurrencyStrings = value;
        }

        #endregion Print settings processing
    }
}
