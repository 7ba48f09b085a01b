/*
 * Holds two strings that XmlSerializer reads and writes as the normalizedString elements CPVNo and
 * CPVText. The class meets the IXml2Tree contract but adds nothing to the tree.
 */
namespace GaebXmlData {
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public partial class tgCPVCode : IXml2Tree {
        private string cPVNoField;

        private string cPVTextField;

        /// <summary>
        /// The body is empty, so treeNode and parentInfo are ignored and a call leaves the tree
        /// unchanged.
        /// </summary>
        public void UpdateTree(WinGAEB.DataClass treeNode, WinGAEB.InfoClass parentInfo) {
        }

        /// <summary>
        /// normalizedString marks this element for XmlSerializer's schema type; the setter stores
        /// any value as given, null included.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string CPVNo {
            get {
                return this.cPVNoField;
            }
            set {
                this.cPVNoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string CPVText {
            get {
                return this.cPVTextField;
            }
            set {
                this.cPVTextField = value;
            }
        }
    }
}
