namespace GaebXmlData {
using System.Xml.Serialization;
using System.ComponentModel;

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4250.0")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute()]
[EditorBrowsable(EditorBrowsableState.Never)]
public enum tgGAEBInfoVersion {
    
    Item20,
    
    Item21,
    
    Item30,
    
    Item31,
    
    Item32,

        Item33,

        Item34,

        Item35,

        Item36,

        Item90,
}
}
