using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.wingaeb.de/DA31/3.2")]
public enum tgInvoiceHeaderInvoiceType {
    
    /// <remarks/>
    deduction,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("final account")]
    finalaccount,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("part final account")]
    partfinalaccount,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("advance payment")]
    advancepayment,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("single invoice")]
    singleinvoice,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("pro forma invoice")]
    proformainvoice,
    
    /// <remarks/>
    [System.Xml.Serialization.XmlEnumAttribute("reviewed invoice")]
    reviewedinvoice,
    
    /// <remarks>Abschlagsrechnung: andere Namen für deduction</remarks>
    progress = deduction,
    partinvoice = deduction,
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.wingaeb.de/DA31/3.2")]
public enum tgInvoiceHeaderSettlementType {
    
    /// <remarks/>
    accumulated,
    
    /// <remarks/>
    periodic,
}
