using System.Collections.ObjectModel;
using System.Linq;

namespace WinGAEB.CopyProtection
{
    /// <summary>
    /// Kopierschutz: welche Funktionen der aktuelle Lizenzschlüssel freischaltet. Ohne Schlüssel ist nichts freigeschaltet.
    /// </summary>
    public class CopyProtectionCheck
    {
        /// <summary>
        /// Starts unlicensed: every feature property is false until CurrentKey is set.
        /// </summary>
        public CopyProtectionCheck()
        {
            CurrentKey = null;
            D84WriteAllowedExternal = false;
        }

        public LicenseKey CurrentKey { get; set; }

        private bool Licensed(FeatureCode feature)
        {
            // A feature needs a key that is valid and carries every bit of that feature.
            return CurrentKey != null && CurrentKey.IsFeatureLicensed(feature);
        }

        /// <summary>Dateien öffnen</summary>
        public bool D83OpenAllowed
        {
            get { return Licensed(FeatureCode.F_D83); }
        }

        /// <summary>Angebote (DA84) schreiben, soweit es die Lizenz erlaubt</summary>
        public bool D84WriteAllowedRaw
        {
            get { return Licensed(FeatureCode.F_D84); }
        }

        /// <summary>Vom Programm gesetzt: die geöffnete Datei lässt das Schreiben eines Angebots zu</summary>
        public bool D84WriteAllowedExternal { get; set; }

        /// <summary>Angebot schreiben: Lizenz und geöffnete Datei erlauben es</summary>
        public bool D84WriteAllowed
        {
            // Needs both conditions: the license must allow it and the opened file must allow it.
            get { return D84WriteAllowedRaw && D84WriteAllowedExternal; }
        }

        /// <summary>Bieterkommentare gehören zum Angebot</summary>
        public bool BidderCommentAllowed
        {
            // Depends on the license only, not on D84WriteAllowedExternal.
            get { return D84WriteAllowedRaw; }
        }

        public bool Plus
        {
            get { return Licensed(FeatureCode.F_PLUS); }
        }

        public bool IsPlusLicense
        {
            // Same value as Plus.
            get { return Plus; }
        }

        public bool FixedAG
        {
            get { return Licensed(FeatureCode.F_AG_FEST); }
        }

        public bool FixedAN
        {
            get { return Licensed(FeatureCode.F_AN_FEST); }
        }

        public bool Validate
        {
            get { return Licensed(FeatureCode.F_VALIDIERUNG); }
        }

        public bool Convert
        {
            get { return Licensed(FeatureCode.F_KONVERT); }
        }

        public bool ExcelImportExport
        {
            get { return Licensed(FeatureCode.F_EXCEL); }
        }

        public bool Preisspiegel
        {
            get { return Licensed(FeatureCode.F_EXCEL_PS); }
        }

        public bool VendorBlock
        {
            get { return Licensed(FeatureCode.F_VENDORBLOCK); }
        }

        /// <summary>Mit anderen Programmen erstellte Angebote (DA84) laden</summary>
        public bool ThirdPartyDA84
        {
            get { return Licensed(FeatureCode.F_FREMD_DA84); }
        }

        /// <summary>Mengenerfassung / Abrechnung</summary>
        public bool QtyCapture
        {
            get { return Licensed(FeatureCode.F_MENGENERFASSUNG); }
        }

        /// <summary>
        /// Entfernt die dateispezifischen Schlüssel aus der Liste.
        /// </summary>
        /// <returns>true, wenn ein Schlüssel entfernt wurde</returns>
        public static bool RemoveSaltedLicenses(ObservableCollection<LicenseKey> licenses)
        {
            bool removed = false;
            // ToList takes a snapshot, so removing from the collection inside the loop does not
            // break the enumeration.
            foreach (LicenseKey key in licenses.Where(k => k.Salted).ToList())
            {
                licenses.Remove(key);
                removed = true;
            }
            return removed;
        }
    }
}
