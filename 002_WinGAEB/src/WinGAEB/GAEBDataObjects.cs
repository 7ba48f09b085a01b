/*
 * Declares the shared enums and one COM test interface for the editor's document model. It covers
 * bit masks for markup and editable elements, input field codes, import and export column
 * selections, command-line options and HTML-like element kinds. Many flag enums give several names
 * to one value, for example Typ and Beschreibung. Code that converts such a value to a string
 * therefore cannot rely on which alias name comes out. Several enums carry an XmlType namespace so
 * they serialize under a common XML namespace.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace WinGAEB
{
    #region enums
    /// <summary>
    /// NotEditable, None, NoEdit and Unknown all equal 0. The empty state of each field uses the
    /// low byte and the filled state uses the same bit shifted 8 places, for example EmptyPrice
    /// 0x0004 and FilledPrice 0x0400.
    /// </summary>
    [Flags]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.wingaeb.de/toBeReleased")]
    public enum EditableMarkupElementType
    {
        NotEditable                         = 0x0000,
        None                                = 0x0000,
        NoEdit                              = 0x0000,
        Unknown                             = 0x0000,
        EmptyBidderComment                  = 0x0001,
        EmptyDiscount                       = 0x0002,
        EmptyPrice                          = 0x0004,
        EmptyBidderComplement               = 0x0008,
        FilledBidderComment                 = 0x0100,
        FilledDiscount                      = 0x0200,
        FilledPrice                         = 0x0400,
        FilledBidderComplement              = 0x0800,

    }

    /// <summary>
    /// Five names share 0, so plain Text has no bit of its own. The bits are not in declaration
    /// order: OutlineTextMulti is 0x040 and CtlgNo is 0x020.
    /// </summary>
    [Flags]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.wingaeb.de/toBeReleased")]
    public enum MarkupElementType
    {
        None                = 0x000,
        Unknown             = 0x000,
        Unspecified         = 0x000,
        Default             = 0x000,
        Text                = 0x000,
        CompleteText        = 0x001,
        OutlineText         = 0x002,
        OutlineTextMulti    = 0x040,
        UPCompX             = 0x004,
        ItemType            = 0x008,
        QtySplit            = 0x010,

        VatControl      = 0x080,
        TotalsSum       = 0x100,
        CtlgNo          = 0x020,
        CompleteTextUnswitched = 0x200,
    }

    /// <summary>
    /// Empty and filled bits alternate per field, for example ContainsEmptyPrice 0x0010 and
    /// ContainsFilledPrice 0x0020.
    /// </summary>
    [Flags]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.wingaeb.de/toBeReleased")]
    public enum ContainsEditableMarkupElementType
    {
        Unknown                             = 0x0000,
        ContainsEmptyBidderComment          = 0x0001,
        ContainsEmptyPrice                  = 0x0010,
        ContainsEmptyBidderComplement       = 0x0040,
        ContainsFilledBidderComment         = 0x0002,
        ContainsFilledPrice                 = 0x0020,
        ContainsFilledBidderComplement      = 0x0080,
        ContainsNoEditableMarkup            = 0x0100,
        ContainsNoEditableMarkupIsHeader    = 0x0200,
        /// <summary>
        /// Adding with + works like | here because the bits do not overlap: 0x0001 + 0x0010 +
        /// 0x0040 + 0x0100 = 0x0151. ContainsNoEditableMarkupIsHeader (0x0200) is not included.
        /// </summary>
        OpenEntries                         = ContainsEmptyBidderComment + ContainsEmptyPrice + ContainsEmptyBidderComplement + ContainsNoEditableMarkup,
        /// <summary>
        /// FilledEntries is 0x0002 + 0x0020 + 0x0080 = 0x00A2.
        /// </summary>
        FilledEntries                       = ContainsFilledBidderComment + ContainsFilledPrice + ContainsFilledBidderComplement,
        /// <summary>
        /// BidderDataIndex is 0x0151 + 0x00A2 = 0x01F3, so it matches any empty or filled entry
        /// bit.
        /// </summary>
        BidderDataIndex                     = OpenEntries + FilledEntries,
    }

    /// <summary>
    /// This is a plain enum with no [Flags] attribute: eNumber is 0 and the rest count up to eDate
    /// = 5.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.wingaeb.de/toBeReleased")]
    public enum EditableElementType
    {
        eNumber = 0,
        eText,
        eMultiline,
        eFormula,
        eFormulaComment,
        eDate
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.wingaeb.de/toBeReleased")]
    public enum NumberFormatType
    {
        eNAN = 0,
        eAmount,
        eCurrency,
        ePercentage,
        eSignedPercentage,
        eUInteger,
        eDate,
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.wingaeb.de/toBeReleased")]
    public enum NodeType
    {
        Default = 0,
        Position,
        Text,
        Node,
        OtherEditable,
    }

    /// <summary>
    /// This is a flag set of layout element kinds. NotDefined (0) means no bit is set.
    /// </summary>
    [Flags]
    public enum StyleType
    {
        NotDefined = 0x000,
        TextBlock = 0x0001,
        Table = 0x0002,
        TableHeader = 0x0004,
        TabelRow = 0x0008,
        TableCell = 0x0010,
        Paragraph = 0x0020,
        Div = 0x0040,
        Ol = 0x0080,
        Ul = 0x0100,
        Image = 0x0200
    }

    /// <summary>
    /// These are sequential codes from 1 to 0x0e, not bits, and the enum has no [Flags] attribute.
    /// For example, Pricesplit (0x3) is its own field, not Quantity | UnitPrice.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.wingaeb.de/toBeReleased")]
    public enum GaebInputFieldType
    {
        None                = 0x0000,
        Quantity            = 0x0001,
        UnitPrice           = 0x0002,
        Pricesplit          = 0x0003,
        BidderComplement    = 0x0004,
        BidderComment       = 0x0005,
        DiscountPercent     = 0x0006,
        DiscountAmount      = 0x0007,
        CashDiscount        = 0x0008,
        Vat                 = 0x0009,
        SumPrice            = 0x000a,
        SumPriceAfterDisc   = 0x000b,
        SumPriceGross       = 0x000c,
        Address             = 0x000d,
        Formula             = 0x000e,
};


    public enum GaebVersion
    {
        None,
        Version31,
        Version32
    }

    /// <summary>
    /// OpenProc is fixed at 0, and the other members follow it as 1 through 6.
    /// </summary>
    public enum VergabeartTyp
    {
        OpenProc = 0,
        ClosedProc,
        NegProc,
        OpenCall,
        SelectCall,
        NegCont,
        IntNATO
    }

    public enum BesondereVergabeartTyp
    {
        Maint = 0,
        MastAgree,
        MastMaintAgree,
    }

    /// <summary>
    /// The dual interface with a fixed GUID can be called from COM both through IDispatch and
    /// through the vtable.
    /// </summary>
    [ComVisible(true)]
    [Guid("881B00F6-EC28-439a-9D2E-DA1C1E7BB314")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ITestInterface
    {
        [ComVisible(true)]
        string SayHello();
        [ComVisible(true)]
        int SayNumber();
    }


    /// <summary>
    /// Typ and Beschreibung share 0x002, and Kurztext and Text share 0x004, so selecting either
    /// name sets the same column bit. Nachlass is 0x20000, and no member has the value 0x10000.
    /// </summary>
    [Flags]
    public enum ImportType
    {
        None                = 0x000,
        OZ                  = 0x001,
        Typ                 = 0x002,
        Beschreibung        = 0x002,
        Kurztext            = 0x004,
        Text                = 0x004,
        Menge               = 0x008,
        Einheit             = 0x010,
        Einheitspreis       = 0x020,
        EinheitspreisAnteil1= 0x040,
        EinheitspreisAnteil2= 0x080,
        EinheitspreisAnteil3= 0x100,
        EinheitspreisAnteil4= 0x200,
        EinheitspreisAnteil5= 0x400,
        EinheitspreisAnteil6= 0x800,
        MlvNr               = 0x1000,
        Gesamtpreis         = 0x2000,
        Abrechnungsmenge    = 0x4000,
        Zuordnungszahl      = 0x8000,
        Nachlass            = 0x20000,

    }

    [Flags]
    //before changing this enum sequence please check how this might
    //affect the old ExpAuto-Integration.
        public enum ExportType
    {
        /// <summary>
        /// Abrechnungsmenge and Hilfeleistungen share 0x00400, and Vorbemerkungen and
        /// VertraglicheRegelungen share 0x04000. Selecting one of these names selects its partner
        /// too.
        /// </summary>
        None                = 0x00000,
        OZ                  = 0x00001,
        Typ                 = 0x00002,
        Beschreibung        = 0x00002,
        Kurztext            = 0x00004,
        Text                = 0x00004,
        Menge               = 0x00008,
        Einheit             = 0x00010,
        Einheitspreis       = 0x00020,
        EinheitspreisAnteil = 0x00040,
        Zeitansatz          = 0x00080,
        Gesamtpreis         = 0x00100,
        Nachlass            = 0x00200,
        Abrechnungsmenge    = 0x00400,
        Hilfeleistungen     = 0x00400,
        LVTeil              = 0x00800,
        Position            = 0x01000,
        Langtext            = 0x02000,
        Vorbemerkungen      = 0x04000,
        VertraglicheRegelungen = 0x04000,
        Nachspann           = 0x08000,
        Bieterangabe        = 0x10000,
        Bieterkommentar		= 0x20000,
        KopfdatenAusschreibung = 0x40000,
        KopfdatenAngebot	= 0x80000,

        /// <summary>
        /// This works out to 0x7D7F. Because of the shared values, it also contains Hilfeleistungen
        /// and VertraglicheRegelungen. It does not contain Zeitansatz, Nachlass, Nachspann or any
        /// of the bidder and header bits.
        /// </summary>
        AllValid = (OZ | Beschreibung | Kurztext | Menge | Einheit | Einheitspreis |
            EinheitspreisAnteil | Gesamtpreis | Abrechnungsmenge | LVTeil | Position | Langtext | Vorbemerkungen),
        /// <summary>
        /// This works out to 0x1 | 0x2 | 0x4 | 0x8 | 0x10 | 0x20 | 0x100 = 0x13F.
        /// </summary>
        MyDefault = (OZ | Beschreibung | Kurztext | Menge | Einheit | Einheitspreis | Gesamtpreis),
    };

    /// <summary>
    /// Structure and Category share 0x002, and LotGrp and Losgroup share 0x100. None and Unknown
    /// are both 0.
    /// </summary>
    [Flags]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.wingaeb.de/toBeReleased")]
    public enum DataElementType
    {
        None            = 0x000,
        Unknown         = 0x000,
        Position        = 0x001,
        Structure       = 0x002,
        Category        = 0x002,
        TopStructure    = 0x004,
        HeaderInfo      = 0x008,
        Preface         = 0x010,
        Trailer         = 0x020,
        SignatureLine   = 0x040,
        StructureRemark = 0x080,
        LotGrp          = 0x100,
        Losgroup        = 0x100,
    }

    public enum ScrollViewerParentControls
    {
        FlowDocumentReader = 0,
        TreeView
    };

    /// <summary>
    /// This enum is internal to the assembly, and it starts at 1. A default-initialized VATSource
    /// variable is therefore 0, which matches none of the named members.
    /// </summary>
    enum VATSource
    {
        ApplicationDefault = 1,
        CurrentAward,
        UserInput
    };

    /// <summary>
    /// Each option owns one bit, so several options can be combined into one value. NoArguments (0)
    /// means no option is set.
    /// </summary>
    [Flags]
    public enum ApplicationArguments
    {
        NoArguments         = 0x000,
        Usage               = 0x001,
        PrintDocument       = 0x002,
        Silent              = 0x004,
        ReadOnly            = 0x008,
        FixedX84Name        = 0x010,
        VerifyFile          = 0x020,
        License             = 0x040,
        WriteHtmlProtocol   = 0x080,
        ReduceFile          = 0x100,
        ConvertToTxt        = 0x200,
        ConvertToOrder      = 0x400,
        NoHyperlinks        = 0x800,
        MergeOrders         = 0x1000,
    }

    /// <summary>
    /// Every value is written out explicitly, from Root = 0 to cbb = 18, so reordering the members
    /// does not change the stored numbers.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.wingaeb.de/toBeReleased")]
    public enum ElementType
    {
        Root = 0,
        Image = 1,
        div = 2,
        ol = 3,
        p = 4,
        span = 5,
        table = 6,
        ul = 7,
        br = 8,
        pbr = 9,
        li = 10,
        tr = 11,
        td = 12,
        th = 13,
        twr = 14,
        twd = 15,
        btn = 16,
        lnk = 17,
        cbb = 18
    }
    #endregion
}
