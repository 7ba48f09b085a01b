/*
 * Maps the two quantity-determination method descriptions to their hyphenated XML texts. For
 * example, REB230031979 is read and written as "REB23003-1979".
 */
namespace GaebXmlX31Data {
    
    [System.SerializableAttribute()]
    public enum tgQtyDetermInfoMethodDescription {
        
        [System.Xml.Serialization.XmlEnumAttribute("REB23003-1979")]
        REB230031979,
        
        [System.Xml.Serialization.XmlEnumAttribute("REB23003-2009")]
        REB230032009,
    }
}
