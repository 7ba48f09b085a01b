namespace GaebXmlData {
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(IncludeInSchema=false)]
    public enum Item1ChoiceType {
        BillQty,
        PredQty,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(IncludeInSchema=false)]
    public enum ItemChoiceType {
        RefPerfNo,
        RefRNo,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(IncludeInSchema=false)]
    public enum ItemChoiceType1 {
        Qty,
        QtyPcnt,
    }

    /// <remarks/>
    [XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ItemChoiceType2 {
        QtySpec,
        QtyTBD,
    }

    /// <remarks/>
    [XmlTypeAttribute(IncludeInSchema=false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ItemChoiceType3 {
        RefPerfNo,
        RefRNo,
    }

    /// <remarks/>
    [XmlTypeAttribute(IncludeInSchema=false)]
    public enum ItemsChoiceType {
        Image,
        br,
        div,
        ol,
        p,
        page,
        span,
        table,
        ul,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(IncludeInSchema=false)]
    public enum ItemsChoiceType1 {
        DiscountAmt,
        DiscountPcnt,
        TotAfterDisc,
        TotalLSUM,
    }

    /// <remarks/>
    [XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#", IncludeInSchema=false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    public enum ItemsChoiceType2 {
        [XmlEnumAttribute("##any:")]
        Item,
        X509CRL,
        X509Certificate,
        X509IssuerSerial,
        X509SKI,
        X509SubjectName,
    }

    /// <remarks/>
    [XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#", IncludeInSchema=false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    public enum ItemsChoiceType3 {
        [XmlEnumAttribute("##any:")]
        Item,
        PGPKeyID,
        PGPKeyPacket,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#", IncludeInSchema=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
    public enum ItemsChoiceType4 {
        [XmlEnumAttribute("##any:")]
        Item,
        KeyName,
        KeyValue,
        MgmtData,
        PGPData,
        RetrievalMethod,
        SPKIData,
        X509Data,
    }

    /// <remarks/>
    [XmlTypeAttribute(IncludeInSchema=false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum ItemsChoiceType5 {
        BoQCtgy,
        Itemlist,
        ItemList,
        PerfDescr,
        Remark,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute()]
    public enum tgAccepted {
        AltAccept,
        BasReject,
    }

    /// <remarks/>
    [XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum tgAlterBidStatus {
        Identical,
        [XmlEnumAttribute("N/A")]
        NA,
        Modified,
        New,
    }

    /// <remarks/>
    [XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum tgAttAlign {
        left,
        center,
        right,
        justify,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute()]
    public enum tgAttAlignTable {
        left,
        center,
        right,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute()]
    public enum tgAttFrame {
        box,
        hsides,
        @void,
        vsides,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute()]
    public enum tgAttOrg {
        TAB,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute()]
    public enum tgAttValign {
        bottom,
        middle,
        top,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum tgAwardDP {
        [XmlEnumAttribute("31")]
        Item31,
        [XmlEnumAttribute("81")]
        Item81,
        [XmlEnumAttribute("82")]
        Item82,
        [XmlEnumAttribute("83")]
        Item83,
        [XmlEnumAttribute("83Z")]
        Item83Z,
        [XmlEnumAttribute("84")]
        Item84,
        [XmlEnumAttribute("84Z")]
        Item84Z,
        [XmlEnumAttribute("85")]
        Item85,
        [XmlEnumAttribute("86")]
        Item86,
        [XmlEnumAttribute("86ZE")]
        Item86ZE,
        [XmlEnumAttribute("86ZR")]
        Item86ZR,
        [XmlEnumAttribute("88")]
        Item88,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum tgAwardInfoCat {
        OpenProc,
        ClosedProc,
        NegProc,
        OpenCall,
        SelectCall,
        NegCont,
        IntNATO,
    }

    /// <remarks/>
    [XmlTypeAttribute(AnonymousType=true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum tgAwardInfoSpecialType {
        Maint,
        MastAgree,
        MastMaintAgree,
    }

    /// <remarks/>
    [XmlTypeAttribute(AnonymousType=true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum tgAwardInfoWarrUnit {
        Years,
        Months,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum tgBoQBkdnType {
        Lot,
        BoQLevel,
        Item,
        Index,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum tgBoQInfoNoUPComps {
        [XmlEnumAttribute("0")]
        Item0,
        [XmlEnumAttribute("1")]
        Item1,
        [XmlEnumAttribute("2")]
        Item2,
        [XmlEnumAttribute("3")]
        Item3,
        [XmlEnumAttribute("4")]
        Item4,
        [XmlEnumAttribute("5")]
        Item5,
        [XmlEnumAttribute("6")]
        Item6,
    }

    /// <remarks/>
    [XmlTypeAttribute(AnonymousType=true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum tgBoQInfoOutlCompl {
        AllTxt,
        OutTxt,
        DetailTxt,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum tgCOInfoCOInit {
        Owner,
        Contractor,
    }

    /// <remarks/>
    [XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum tgCOPhase {
        CallChangOrder,
        SupplBid,
        SupplAgree,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute()]
    public enum tgCOStatus {
        Recog,
        Filed,
        Offered,
        Withdrawn,
        Rejected,
        ObjToRecj,
        FormAckn,
        Approved,
    }

    /// <remarks/>
    [XmlTypeAttribute(AnonymousType=true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum tgCTRPrefBidType {
        DisplPers,
        Refugee,
        Persecutee,
        WrkShopForDis,
        WrkShopForBli,
        Other,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum tgCTRSCType {
        InHouseWrk,
        DespInHouseCap,
        LackOfInHouseCap,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum tgCTRSectorType {
        Crafts,
        Industry,
        Dealer,
        UtilityComp,
        Other,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum tgCashDiscDaysTypeOfDays {
        [XmlEnumAttribute("work days")]
        workdays,
        [XmlEnumAttribute("week days")]
        weekdays,
        [XmlEnumAttribute("calendar days")]
        calendardays,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute()]
    public enum tgCntryType {
        EEA,
        Other,
    }

    /// <remarks/>
    [XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum tgCtlgType {
        [XmlEnumAttribute("cost group DIN 276-81")]
        costgroupDIN27681,
        [XmlEnumAttribute("cost group DIN 276-93")]
        costgroupDIN27693,
        [XmlEnumAttribute("cost group DIN 276-06")]
        costgroupDIN27606,
        [XmlEnumAttribute("cost group DIN 276-1 2008-12")]
        costgroupDIN2761,
        locality,
        [XmlEnumAttribute("work category")]
        workcategory,
        [XmlEnumAttribute("cost unit")]
        costunit,
        miscellaneous,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum tgGAEBInfoCertific {
        Available,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum tgGAEBInfoVersion {
        [XmlEnumAttribute("0")]
        NotSet,
        [XmlEnumAttribute("2.0")]
        Item20,
        [XmlEnumAttribute("2.1")]
        Item21,
        [XmlEnumAttribute("3.0")]
        Item30,
        [XmlEnumAttribute("3.1")]
        Item31,
        [XmlEnumAttribute("3.2")]
        Item32,
        [XmlEnumAttribute("3.3")]
        Item33,
        [XmlEnumAttribute("3.4")]
        Item34,
        [XmlEnumAttribute("3.5")]
        Item35,
        [XmlEnumAttribute("3.6")]
        Item36,
        [XmlEnumAttribute("90")]
        Item90,
    }

    /// <remarks/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum tgImageEncoding {
        base64,
    }
}
