using System.Xml.Serialization;


[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class tgInvoiceHeader {
    
    private string invoiceNoField;
    
    private System.DateTime invoiceDateField;
    
    private bool invoiceDateFieldSpecified;
    
    private string sequentialNoField;
    
    private tgInvoiceHeaderInvoiceType invoiceTypeField;
    
    private bool invoiceTypeFieldSpecified;
    
    private tgInvoiceHeaderSettlementType settlementTypeField;
    
    private bool settlementTypeFieldSpecified;
    
    private System.DateTime serviceProvisionStartDateField;
    
    private bool serviceProvisionStartDateFieldSpecified;
    
    private System.DateTime serviceProvisionEndDateField;
    
    private bool serviceProvisionEndDateFieldSpecified;

    
    public void SetInvoiceNo(string value)
    {
        this.InvoiceNo = value;
    }

    public void SetInvoiceDate(string value)
    {
        System.DateTime outValue;
        if (System.DateTime.TryParse(value, out outValue))
        {
            InvoiceDate = outValue;
            InvoiceDateSpecified = true;
        }
       
    }

    public static tgInvoiceHeaderInvoiceType StringToInvoiceType(string value)
    {
        tgInvoiceHeaderInvoiceType eInvoiceType = tgInvoiceHeaderInvoiceType.deduction;

        switch (value)
        {
            case "Abschlag":
                eInvoiceType = tgInvoiceHeaderInvoiceType.deduction;
                break;
            case "Schluss":
                eInvoiceType = tgInvoiceHeaderInvoiceType.finalaccount;
                break;
            case "Teilschluss":
                eInvoiceType = tgInvoiceHeaderInvoiceType.partfinalaccount;
                break;
            case "Vorauszahlung":
                eInvoiceType = tgInvoiceHeaderInvoiceType.advancepayment;
                break;
            case "Einzelrechnung":
                eInvoiceType = tgInvoiceHeaderInvoiceType.singleinvoice;
                break;
            case "Entwurf Prüfrechnung":
                eInvoiceType = tgInvoiceHeaderInvoiceType.proformainvoice;
                break;
            case "Geprüfte Rechnung von AG an AN":
                eInvoiceType = tgInvoiceHeaderInvoiceType.reviewedinvoice;
                break;
        }

        return eInvoiceType;
    }

    public static string InvoiceTypeToString(tgInvoiceHeaderInvoiceType value)
    {
        string strValue = "";
        switch (value)
        {
            case tgInvoiceHeaderInvoiceType.deduction:
                strValue = "Abschlag";
                break;
            case tgInvoiceHeaderInvoiceType.finalaccount:
                strValue = "Schluss";
                break;
            case tgInvoiceHeaderInvoiceType.partfinalaccount:
                strValue = "Teilschluss";
                break;
            case tgInvoiceHeaderInvoiceType.advancepayment:
                strValue = "Vorauszahlung";
                break;
            case tgInvoiceHeaderInvoiceType.singleinvoice:
                strValue = "Einzelrechnung";
                break;
            case tgInvoiceHeaderInvoiceType.proformainvoice:
                strValue = "Entwurf Prüfrechnung";
                break;
            case tgInvoiceHeaderInvoiceType.reviewedinvoice:
                strValue = "Geprüfte Rechnung von AG an AN";
                break;
        }
        return strValue;
    }

    public void SetInvoiceType(string value)
    {
        tgInvoiceHeaderInvoiceType inValue = StringToInvoiceType(value);
        InvoiceType = inValue;
        InvoiceTypeSpecified = true;
    }

    public static tgInvoiceHeaderSettlementType StringToSettlementType(string value)
    {
        tgInvoiceHeaderSettlementType outValue = tgInvoiceHeaderSettlementType.accumulated;

        switch (value)
        {
            case "kumuliert":
                outValue = tgInvoiceHeaderSettlementType.accumulated;
                break;
            case "einzel":
                outValue = tgInvoiceHeaderSettlementType.periodic;
                break;
        }

        return outValue;
    }

    public static string SettlementTypeToString(tgInvoiceHeaderSettlementType value)
    {
        string strValue = "";
        switch (value)
        {
            case tgInvoiceHeaderSettlementType.accumulated:
                strValue = "kumuliert";
                break;
            case tgInvoiceHeaderSettlementType.periodic:
                strValue = "einzel";
                break;
        }

        return strValue;
    }

    public void SetSettlementType(string value)
    {
        tgInvoiceHeaderSettlementType inValue = StringToSettlementType(value);
        SettlementType = inValue;
        SettlementTypeSpecified = true;
    }

    public void SetSequentialNo(string value)
    {
        SequentialNo = value;
    }

    public string InvoiceNo {
        get {
            return this.invoiceNoField;
        }
        set {
            this.invoiceNoField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime InvoiceDate {
        get {
            return this.invoiceDateField;
        }
        set {
            this.invoiceDateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool InvoiceDateSpecified {
        get {
            return this.invoiceDateFieldSpecified;
        }
        set {
            this.invoiceDateFieldSpecified = value;
        }
    }
    
    public tgInvoiceHeaderInvoiceType InvoiceType {
        get {
            return this.invoiceTypeField;
        }
        set {
            this.invoiceTypeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool InvoiceTypeSpecified {
        get {
            return this.invoiceTypeFieldSpecified;
        }
        set {
            this.invoiceTypeFieldSpecified = value;
        }
    }
    
    public tgInvoiceHeaderSettlementType SettlementType {
        get {
            return this.settlementTypeField;
        }
        set {
            this.settlementTypeField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SettlementTypeSpecified {
        get {
            return this.settlementTypeFieldSpecified;
        }
        set {
            this.settlementTypeFieldSpecified = value;
        }
    }
    
    public string SequentialNo {
        get {
            return this.sequentialNoField;
        }
        set {
            this.sequentialNoField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime ServiceProvisionStartDate {
        get {
            return this.serviceProvisionStartDateField;
        }
        set {
            this.serviceProvisionStartDateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ServiceProvisionStartDateSpecified {
        get {
            return this.serviceProvisionStartDateFieldSpecified;
        }
        set {
            this.serviceProvisionStartDateFieldSpecified = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime ServiceProvisionEndDate {
        get {
            return this.serviceProvisionEndDateField;
        }
        set {
            this.serviceProvisionEndDateField = value;
        }
    }
    
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool ServiceProvisionEndDateSpecified {
        get {
            return this.serviceProvisionEndDateFieldSpecified;
        }
        set {
            this.serviceProvisionEndDateFieldSpecified = value;
        }
    }
}
