using System.Xml.Serialization;

namespace WinGAEB.Settings
{
    /// <summary>
    /// Ein in den Einstellungen gespeicherter Lizenzschlüssel mit der Bieteradresse, die zu ihm gehört.
    /// </summary>
    public class LicenseString
    {
        public LicenseString()
        {
            LicenseKey = "";
            CTR = null;
            AddedFromLicenseFile = false;
        }

        /// <summary>
        /// The address is copied, so the copy does not share its CTR with src.
        /// </summary>
        public LicenseString(LicenseString src)
        {
            LicenseKey = src.LicenseKey;
            CTR = src.CTR != null ? new CTRAddress(src.CTR) : null;
            AddedFromLicenseFile = src.AddedFromLicenseFile;
        }

        /// <summary>
        /// Lizenzschlüssel-Text
        /// </summary>
        public string LicenseKey { get; set; }

        /// <summary>
        /// Bieteradresse zu diesem Schlüssel
        /// </summary>
        public CTRAddress CTR { get; set; }

        /// <summary>
        /// Der Schlüssel kam bei diesem Programmstart neu aus der Lizenzdatei (wingaebLizenz.xml).
        /// </summary>
        [XmlIgnore]
        public bool AddedFromLicenseFile { get; set; }

        /// <summary>
        /// Equality uses only the key text, case-sensitively; CTR and AddedFromLicenseFile are
        /// ignored. List.Contains in AddLicenses relies on this.
        /// </summary>
        public override bool Equals(object obj)
        {
            LicenseString other = obj as LicenseString;
            return other != null && other.LicenseKey == LicenseKey;
        }

        /// <summary>
        /// This stays consistent with Equals; a null key hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return LicenseKey != null ? LicenseKey.GetHashCode() : 0;
        }
    }
}
