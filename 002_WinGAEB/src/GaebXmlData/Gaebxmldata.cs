/*
 * Defines the enumerations that XML serialization uses for fixed-choice values in the GAEB data
 * model. Each member maps to one allowed text in the XML, either through its XmlEnum string or
 * through the member name itself. AnonymousType = true marks enums whose schema type is declared
 * inline rather than as a named global type. EditorBrowsable(Never) hides every one of them from
 * IntelliSense, but they stay public and usable.
 */
namespace GaebXmlData {
    
    /// <summary>
    /// The XmlEnum attributes map C# identifiers to MIME strings, which cannot be identifiers. For
    /// example, imagepng is written and read as "image/png".
    /// </summary>
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public enum tgImageType {
        
        [System.Xml.Serialization.XmlEnumAttribute("image/jpeg")]
        imagejpeg,
        
        [System.Xml.Serialization.XmlEnumAttribute("image/gif")]
        imagegif,
        
        [System.Xml.Serialization.XmlEnumAttribute("image/png")]
        imagepng,
    }
    
    /// <summary>
    /// There is no XmlEnum here, so the serializer writes the member names exactly as declared.
    /// Renaming a member, for example changing lump to Lump, changes the XML text that is accepted
    /// and written.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum tgItemPriceInfo {
        
        scope,
        
        to,
        
        approx,
        
        lump,
    }
    
    /// <summary>
    /// This enum has the same members as the named type tgRefDescr, but it is a separate anonymous
    /// schema type. The two are not interchangeable in C#.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum tgItemRefDescr {
        
        Ref,
        
        Rep,
    }
    
    [System.Xml.Serialization.XmlType()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public enum tgLeftRight {
        
        left,
        
        right,
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum tgMaintInfoContrLaw {
        
        OwnForOwn,
        
        OwnForThi,
        
        ThiForThi,
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum tgMaintInfoDeadline {
        
        Imm,
        
        Rush,
        
        AsArr,
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum tgMaintInfoMaintType {
        
        Maint,
        
        Repair,
        
        Modern,
        
        Warr,
        
        Cancelorder,
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum tgMaintInfoProcessType {
        
        StandCon,
        
        InsurClaim,
        
        InvoicToTen,
        
        FinApartInsp,
        
        ThirdPartyBill,
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    public enum tgMarkupItemMarkupType {
        
        IdentAsMark,
        
        AllInCat,
        
        ListInSubQty,
    }
    
    [System.Xml.Serialization.XmlType()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public enum tgProvis {
        
        WithoutTotal,
        
        WithTotal,
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlType()]
    public enum tgRefDescr {
        
        Ref,
        
        Rep,
    }
    
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public enum tgStLNoType {
        
        /// <summary>
        /// "STLB-BauZ" contains a hyphen, so it needs an explicit XmlEnum mapping. StLB and StLK go
        /// by their member names.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("STLB-BauZ")]
        STLBBauZ,
        
        StLB,
        
        StLK,
    }
    
    [System.Xml.Serialization.XmlType(AnonymousType = true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public enum tgTextComplementKind {
        
        Bidder,
        
        Owner,
    }
    
    /// <summary>
    /// YES and yes are aliases with the same numeric value as Yes. Input spelled in any of these
    /// three casings compares equal to tgYes.Yes once it is read.
    /// </summary>
    [System.Xml.Serialization.XmlType()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public enum tgYes {
        
        Yes,
        
        YES = Yes,
        
        yes = Yes,
    }
    
    /// <summary>
    /// This follows the same alias scheme as tgYes. YES and yes equal Yes (0), and NO and no equal
    /// No (1), so a check against Yes or No covers all casings.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlType()]
    public enum tgYesNo {
        
        Yes,
        
        No,
        
        YES = Yes,
        
        NO = No,
        
        yes = Yes,
        
        no = No,
    }
}
