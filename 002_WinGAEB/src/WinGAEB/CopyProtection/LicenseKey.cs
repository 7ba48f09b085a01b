using System;
using System.Collections.ObjectModel;
using WinGAEB.Tools;

namespace WinGAEB.CopyProtection
{
    /// <summary>
    /// Ein Lizenzschlüssel mit den lizenzierten Funktionen (<see cref="FeatureCode"/>).
    /// </summary>
    /// <remarks>
    /// Das Programm kennt kein Format und kein Prüfverfahren für Lizenzschlüssel-Texte: ein Schlüssel, der aus einem Text
    /// entsteht (Einstellungen, Lizenzdatei, Vendorblock, Kommandozeile), wird gespeichert und angezeigt, ist aber nicht gültig
    /// und schaltet keine Funktion frei. Gültig sind nur die im Programm erzeugten Schlüssel für Viewer und Verifizierer.
    /// </remarks>
    public class LicenseKey
    {
        /// <summary>
        /// All release bits. A key with any of them fails VersionCheck.
        /// </summary>
        private const FeatureCode ReleaseFeatures = FeatureCode.F_RELEASE_1 | FeatureCode.F_RELEASE_2 | FeatureCode.F_RELEASE_3;

        private readonly string _key;
        private readonly bool _validLicense;
        private readonly FeatureCode _features;
        private readonly string _aganIdentifier;
        private readonly string _licenseName;
        private readonly bool _salted;

        public LicenseKey(string key)
            : this(key, null, false)
        {
        }

        /// <param name="key">Lizenzschlüssel-Text</param>
        /// <param name="salt">Dateibezug eines dateispezifischen Schlüssels, sonst null</param>
        /// <param name="commandLineKey">true für Schlüssel von der Kommandozeile</param>
        public LicenseKey(string key, string salt, bool commandLineKey)
        {
            // Null becomes "" and the text is trimmed, so Equals ignores surrounding whitespace.
            // Keys built from text are never valid and carry no features.
            _key = key == null ? "" : key.Trim();
            _validLicense = false;
            _features = 0;
            _aganIdentifier = "";
            _licenseName = "";
            // Any non-empty salt marks the key as file specific.
            _salted = !string.IsNullOrEmpty(salt);
            CommandLineKey = commandLineKey;
        }

        public LicenseKey(Settings.LicenseString licenseString)
            : this(licenseString.LicenseKey, null, false)
        {
            AddedFromLicenseFile = licenseString.AddedFromLicenseFile;
        }

        /// <summary>
        /// Also copies the settable flags, so CopyObservableCollection yields separate keys with
        /// the same state.
        /// </summary>
        public LicenseKey(LicenseKey src)
        {
            _key = src._key;
            _validLicense = src._validLicense;
            _features = src._features;
            _aganIdentifier = src._aganIdentifier;
            _licenseName = src._licenseName;
            _salted = src._salted;
            CommandLineKey = src.CommandLineKey;
            AddedFromLicenseFile = src.AddedFromLicenseFile;
        }

        /// <summary>
        /// The only constructor that makes a valid key. Such keys are never salted, and
        /// CommandLineKey and AddedFromLicenseFile are false.
        /// </summary>
        private LicenseKey(FeatureCode features, string key, string licenseName)
        {
            _key = key;
            _validLicense = true;
            _features = features;
            _aganIdentifier = "";
            _licenseName = licenseName;
            _salted = false;
        }

        /// <summary>
        /// Schlüssel, mit dem das Programm ohne Lizenz läuft: Dateien öffnen und ansehen.
        /// </summary>
        public static LicenseKey CreateViewerLicense()
        {
            // Grants F_D83 alone, so every other feature check fails.
            return new LicenseKey(FeatureCode.F_D83, "Viewer", "Viewer");
        }

        /// <summary>
        /// Schlüssel für den Prüflauf ohne Lizenz (-v): Dateien öffnen und validieren.
        /// </summary>
        public static LicenseKey CreateVerifiererLicense()
        {
            return new LicenseKey(FeatureCode.F_D83 | FeatureCode.F_VALIDIERUNG, "Verifierer", "Verifierer");
        }

        public static ObservableCollection<LicenseKey> CopyObservableCollection(ObservableCollection<LicenseKey> src)
        {
            ObservableCollection<LicenseKey> result = new ObservableCollection<LicenseKey>();
            foreach (LicenseKey key in src)
            {
                result.Add(new LicenseKey(key));
            }
            return result;
        }

        public string Key
        {
            get { return _key; }
        }

        public bool ValidLicense
        {
            get { return _validLicense; }
        }

        public FeatureCode Features
        {
            get { return _features; }
        }

        /// <summary>
        /// Lizenznehmer (leer, wenn der Schlüssel keinen nennt)
        /// </summary>
        public string AGANIdentifier
        {
            get { return _aganIdentifier; }
        }

        public string LicenseName
        {
            get { return _licenseName; }
        }

        /// <summary>
        /// Dateispezifischer Schlüssel: wird nicht in den Einstellungen gespeichert und beim Schließen entfernt.
        /// </summary>
        public bool Salted
        {
            get { return _salted; }
        }

        public bool CommandLineKey { get; set; }

        public bool AddedFromLicenseFile { get; set; }

        /// <summary>
        /// Portalschlüssel dürfen nicht zur Freischaltung verwendet werden; ein Schlüssel ohne lesbaren Inhalt ist keiner.
        /// </summary>
        public bool? IsPortalLicense
        {
            // Null for keys built from text, false for valid keys, and never true.
            get { return _validLicense ? false : (bool?)null; }
        }

        public bool IsFeatureLicensed(FeatureCode feature)
        {
            // Every bit of feature must be present. For F_D83 | F_VALIDIERUNG, the verifier key
            // passes and the viewer key fails.
            return _validLicense && (_features & feature) == feature;
        }

        /// <summary>
        /// false, wenn der Schlüssel abgelaufen ist. Ein zeitbegrenzter Schlüssel trägt kein lesbares Ablaufdatum und gilt als abgelaufen.
        /// </summary>
        public bool TimeLimitCheck()
        {
            // False for every key built from text and for any key carrying F_ZEITBEGRENZT.
            return _validLicense && (_features & FeatureCode.F_ZEITBEGRENZT) == 0;
        }

        /// <summary>
        /// Tage bis zum Ablauf eines zeitbegrenzten Schlüssels, null wenn keine Warnung nötig ist.
        /// </summary>
        public int? TimeLimitForecast()
        {
            // 0 means the key has a time limit and a warning is due. Null means no warning.
            return IsFeatureLicensed(FeatureCode.F_ZEITBEGRENZT) ? 0 : (int?)null;
        }

        /// <summary>
        /// false, wenn der Schlüssel nicht für diese Programmversion gilt. Ein an Releases gebundener Schlüssel lässt sich
        /// keiner Programmversion zuordnen und gilt nicht.
        /// </summary>
        public bool VersionCheck()
        {
            return _validLicense && (_features & ReleaseFeatures) == 0;
        }

        /// <summary>
        /// Der Lizenzschlüssel-Text für die Einstellungen; mit salt der dateispezifische Text, den nur ein Schlüssel
        /// mit lesbarem Format bilden kann (sonst null).
        /// </summary>
        public string CreateLicenseString(string salt)
        {
            // Without a salt this returns the trimmed key text. With a salt it is always null.
            return string.IsNullOrEmpty(salt) ? _key : null;
        }

        /// <summary>
        /// Dateispezifischer Schlüssel für den Vendorblock einer DA83-Datei; nur mit Vendorblock-Lizenz, sonst null.
        /// </summary>
        public string MakeLicenseFileSpecific(string suffix, string description)
        {
            // Without a vendorblock license it logs a warning and returns null. With one, a
            // non-empty suffix still gives null through CreateLicenseString.
            if (!IsFeatureLicensed(FeatureCode.F_VENDORBLOCK))
            {
                WinGAEBGlobals.FileLog.Log(LogLevel.Warning, "LicenseKey::MakeLicenseFileSpecific()",
                    string.Format("Kein dateispezifischer Schlüssel für \"{0}\": keine Vendorblock-Lizenz.", description));
                return null;
            }
            return CreateLicenseString(suffix);
        }

        public override string ToString()
        {
            return _key;
        }

        /// <summary>
        /// Only the trimmed key text counts. Features, salt and flags are ignored, so a salted key
        /// and an unsalted key with the same text are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            LicenseKey other = obj as LicenseKey;
            return other != null && other._key == _key;
        }

        public override int GetHashCode()
        {
            return _key.GetHashCode();
        }

        public static bool operator ==(LicenseKey lhs, LicenseKey rhs)
        {
            // Handles null on either side without calling Equals on a null reference.
            return ReferenceEquals(lhs, null) ? ReferenceEquals(rhs, null) : lhs.Equals(rhs);
        }

        public static bool operator !=(LicenseKey lhs, LicenseKey rhs)
        {
            return !(lhs == rhs);
        }
    }
}
