namespace GaebXmlData {
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// XML-Signatur (xmldsig) einer GAEB-Datei. Der Inhalt (SignedInfo, SignatureValue, KeyInfo, Object) wird unverändert
/// gelesen und wieder geschrieben; geänderte Daten werden ohne Signatur gespeichert.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
[EditorBrowsable(EditorBrowsableState.Never)]
public class SignatureType {

    private XmlElement[] anyField;

    private string idField;

    /// <summary>
    /// Every child element of the signature is kept as a raw XmlElement, so SignedInfo,
    /// SignatureValue, KeyInfo and Object are written back exactly as they were read.
    /// </summary>
    [System.Xml.Serialization.XmlAnyElementAttribute()]
    public XmlElement[] Any {
        get {
            return this.anyField;
        }
        set {
            this.anyField = value;
        }
    }

    /// <summary>
    /// The value is serialized as an xs:ID attribute of the Signature element.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
    public string Id {
        get {
            return this.idField;
        }
        set {
            this.idField = value;
        }
    }
}
}
