#pragma warning disable 1591

namespace GaebXmlX31Data {
    using System.Xml.Serialization;
    using System.Windows.Forms;
    using System.Windows.Controls;
    using System.ComponentModel;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgQtyDetermination {
        private string dPField;
        
        private tgQtyDetermInfo qtyDetermInfoField;
        
        private GaebXmlData.tgOWN oWNField;
        
        private GaebXmlData.tgCTR cTRField;
        
        private tgBoQQD boQField;
        
        public string DP {
            get {
                return this.dPField;
            }
            set {
                this.dPField = value;
            }
        }
        
        public tgQtyDetermInfo QtyDetermInfo {
            get {
                return this.qtyDetermInfoField;
            }
            set {
                this.qtyDetermInfoField = value;
            }
        }
        
        public GaebXmlData.tgOWN OWN {
            get {
                return this.oWNField;
            }
            set {
                this.oWNField = value;
            }
        }
        
        public GaebXmlData.tgCTR CTR {
            get {
                return this.cTRField;
            }
            set {
                this.cTRField = value;
            }
        }
        
        public tgBoQQD BoQ {
            get {
                return this.boQField;
            }
            set {
                this.boQField = value;
            }
        }
    }
}
#pragma warning restore 1591
