/*
 * Carries one license key string for XML serialization under its own namespace; the key is null by
 * default, and the second constructor sets it directly.
 */
namespace GaebXmlData {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.wingaeb.de/toBeReleased")]
    public class tgVendorBlock {

        private string licenseKeyField;

        /// <remarks/>
        public string LicenseKey {
            get {
                return this.licenseKeyField;
            }
            set {
                this.licenseKeyField = value;
            }
        }

        public tgVendorBlock() {
            this.licenseKeyField = null;
        }

        public tgVendorBlock(string key) {
            this.licenseKeyField = key;
        }
    }
}
