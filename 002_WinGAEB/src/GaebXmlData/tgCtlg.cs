/*
 * Carries a catalog reference made of an ID, a catalog type and a name as plain properties bound
 * to the XmlSerializer, with no logic of their own.
 */
namespace GaebXmlData {
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public class tgCtlg : IXml2Tree {
        
        private string ctlgIDField;
        
        private tgCtlgType ctlgTypeField;
        
        private string ctlgNameField;

        /// <summary>
        /// Leaves treeNode and parentInfo untouched, so the IXml2Tree pass adds no node or info for
        /// a catalog entry.
        /// </summary>
        public void UpdateTree(WinGAEB.DataClass treeNode, WinGAEB.InfoClass parentInfo)
        {
            //Das Objekt hat für sich alleine keine eigene Daten zum Abspeichern.
        }


        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string CtlgID {
            // Both CtlgID and CtlgName are serialized as normalizedString and stored exactly as
            // assigned.
            get {
                return this.ctlgIDField;
            }
            set {
                this.ctlgIDField = value;
            }
        }
        
        /// <remarks/>
        public tgCtlgType CtlgType {
            get {
                return this.ctlgTypeField;
            }
            set {
                this.ctlgTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string CtlgName {
            get {
                return this.ctlgNameField;
            }
            set {
                this.ctlgNameField = value;
            }
        }
    }
}
