using System.Xml.Serialization;


[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.wingaeb.de/DA31/3.2")]
[System.Xml.Serialization.XmlRootAttribute("Invoice", Namespace="http://www.wingaeb.de/DA31/3.2", IsNullable=false)]
public class tgInvoice {
    
    private tgReducedCnstSite cnstSiteField;
    
    private tgInvoiceHeader invoiceHeaderField;
    
    public tgInvoice() {
        this.invoiceHeaderField = new tgInvoiceHeader();
        this.cnstSiteField = new tgReducedCnstSite();
    }
    
    public tgReducedCnstSite CnstSite {
        get {
            return this.cnstSiteField;
        }
        set {
            this.cnstSiteField = value;
        }
    }
    
    public tgInvoiceHeader InvoiceHeader {
        get {
            return this.invoiceHeaderField;
        }
        set {
            this.invoiceHeaderField = value;
        }
    }
}
