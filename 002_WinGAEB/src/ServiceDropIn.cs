using System;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;


[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class CONTRACTItemItem
{
    private byte sATZARTField;

    private ushort mANDTField;

    private ushort pACKNOField;

    private ushort iNTROWField;

    private ushort eXTROWField;

    private string sRVPOSField;

    private byte rANGField;

    private string eXTGROUPField;

    private ushort sUB_PACKNOField;

    private string lBNUMField;

    private byte aUSGBField;

    private string sTLVPOSField;

    private string eXTSRVNOField;

    private decimal mENGEField;

    private string mEINSField;

    private byte pEINHField;

    private decimal bRTWRField;

    private string fROMPOSField;

    private string tOPOSField;

    private string kTEXT1Field;

    private string vRTKZField;

    private ushort hPACKNOField;

    private byte pERNRField;

    private string lGARTField;

    private byte aLT_INTROWField;

    private string bASICField;

    private string aLTERNATField;

    private string bIDDERField;

    private string sUPPLEField;

    private string fREEQTYField;

    private string iNFORMField;

    private string pAUSCHField;

    private string eVENTUALField;

    private byte pLN_EXTROWField;

    private byte kNT_EXTROWField;

    private byte pLN_PACKNOField;

    private byte pLN_INTROWField;

    private string sDATEField;

    private System.DateTime bEGTIMEField;

    private System.DateTime eNDTIMEField;

    private string pERSEXTField;

    private string fORMELNRField;

    private decimal fRMVAL1Field;

    private decimal fRMVAL2Field;

    private decimal fRMVAL3Field;

    private decimal fRMVAL4Field;

    private decimal fRMVAL5Field;

    private byte uSERF1_NUMField;

    private decimal uSERF2_NUMField;

    private string uSERF1_TXTField;

    private string uSERF2_TXTField;

    private string pRS_CHGField;

    private string mWSKZField;

    private decimal mWSPRField;

    public byte SATZART
    {
        get
        {
            return this.sATZARTField;
        }
        set
        {
            this.sATZARTField = value;
        }
    }

    public ushort MANDT
    {
        get
        {
            return this.mANDTField;
        }
        set
        {
            this.mANDTField = value;
        }
    }

    public ushort PACKNO
    {
        get
        {
            return this.pACKNOField;
        }
        set
        {
            this.pACKNOField = value;
        }
    }

    public ushort INTROW
    {
        get
        {
            return this.iNTROWField;
        }
        set
        {
            this.iNTROWField = value;
        }
    }

    public ushort EXTROW
    {
        get
        {
            return this.eXTROWField;
        }
        set
        {
            this.eXTROWField = value;
        }
    }

    public string SRVPOS
    {
        get
        {
            return this.sRVPOSField;
        }
        set
        {
            this.sRVPOSField = value;
        }
    }

    public byte RANG
    {
        get
        {
            return this.rANGField;
        }
        set
        {
            this.rANGField = value;
        }
    }

    public string EXTGROUP
    {
        get
        {
            return this.eXTGROUPField;
        }
        set
        {
            this.eXTGROUPField = value;
        }
    }

    public ushort SUB_PACKNO
    {
        get
        {
            return this.sUB_PACKNOField;
        }
        set
        {
            this.sUB_PACKNOField = value;
        }
    }

    public string LBNUM
    {
        get
        {
            return this.lBNUMField;
        }
        set
        {
            this.lBNUMField = value;
        }
    }

    public byte AUSGB
    {
        get
        {
            return this.aUSGBField;
        }
        set
        {
            this.aUSGBField = value;
        }
    }

    public string STLVPOS
    {
        get
        {
            return this.sTLVPOSField;
        }
        set
        {
            this.sTLVPOSField = value;
        }
    }

    public string EXTSRVNO
    {
        get
        {
            return this.eXTSRVNOField;
        }
        set
        {
            this.eXTSRVNOField = value;
        }
    }

    public decimal MENGE
    {
        get
        {
            return this.mENGEField;
        }
        set
        {
            this.mENGEField = value;
        }
    }

    public string MEINS
    {
        get
        {
            return this.mEINSField;
        }
        set
        {
            this.mEINSField = value;
        }
    }

    public byte PEINH
    {
        get
        {
            return this.pEINHField;
        }
        set
        {
            this.pEINHField = value;
        }
    }

    public decimal BRTWR
    {
        get
        {
            return this.bRTWRField;
        }
        set
        {
            this.bRTWRField = value;
        }
    }

    public string FROMPOS
    {
        get
        {
            return this.fROMPOSField;
        }
        set
        {
            this.fROMPOSField = value;
        }
    }

    public string TOPOS
    {
        get
        {
            return this.tOPOSField;
        }
        set
        {
            this.tOPOSField = value;
        }
    }

    public string KTEXT1
    {
        get
        {
            return this.kTEXT1Field;
        }
        set
        {
            this.kTEXT1Field = value;
        }
    }

    public string VRTKZ
    {
        get
        {
            return this.vRTKZField;
        }
        set
        {
            this.vRTKZField = value;
        }
    }

    public ushort HPACKNO
    {
        get
        {
            return this.hPACKNOField;
        }
        set
        {
            this.hPACKNOField = value;
        }
    }

    public byte PERNR
    {
        get
        {
            return this.pERNRField;
        }
        set
        {
            this.pERNRField = value;
        }
    }

    public string LGART
    {
        get
        {
            return this.lGARTField;
        }
        set
        {
            this.lGARTField = value;
        }
    }

    public byte ALT_INTROW
    {
        get
        {
            return this.aLT_INTROWField;
        }
        set
        {
            this.aLT_INTROWField = value;
        }
    }

    public string BASIC
    {
        get
        {
            return this.bASICField;
        }
        set
        {
            this.bASICField = value;
        }
    }

    public string ALTERNAT
    {
        get
        {
            return this.aLTERNATField;
        }
        set
        {
            this.aLTERNATField = value;
        }
    }

    public string BIDDER
    {
        get
        {
            return this.bIDDERField;
        }
        set
        {
            this.bIDDERField = value;
        }
    }

    public string SUPPLE
    {
        get
        {
            return this.sUPPLEField;
        }
        set
        {
            this.sUPPLEField = value;
        }
    }

    public string FREEQTY
    {
        get
        {
            return this.fREEQTYField;
        }
        set
        {
            this.fREEQTYField = value;
        }
    }

    public string INFORM
    {
        get
        {
            return this.iNFORMField;
        }
        set
        {
            this.iNFORMField = value;
        }
    }

    public string PAUSCH
    {
        get
        {
            return this.pAUSCHField;
        }
        set
        {
            this.pAUSCHField = value;
        }
    }

    public string EVENTUAL
    {
        get
        {
            return this.eVENTUALField;
        }
        set
        {
            this.eVENTUALField = value;
        }
    }

    public byte PLN_EXTROW
    {
        get
        {
            return this.pLN_EXTROWField;
        }
        set
        {
            this.pLN_EXTROWField = value;
        }
    }

    public byte KNT_EXTROW
    {
        get
        {
            return this.kNT_EXTROWField;
        }
        set
        {
            this.kNT_EXTROWField = value;
        }
    }

    public byte PLN_PACKNO
    {
        get
        {
            return this.pLN_PACKNOField;
        }
        set
        {
            this.pLN_PACKNOField = value;
        }
    }

    public byte PLN_INTROW
    {
        get
        {
            return this.pLN_INTROWField;
        }
        set
        {
            this.pLN_INTROWField = value;
        }
    }

    public string SDATE
    {
        get
        {
            return this.sDATEField;
        }
        set
        {
            this.sDATEField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType="time")]
    public System.DateTime BEGTIME
    {
        get
        {
            return this.bEGTIMEField;
        }
        set
        {
            this.bEGTIMEField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType="time")]
    public System.DateTime ENDTIME
    {
        get
        {
            return this.eNDTIMEField;
        }
        set
        {
            this.eNDTIMEField = value;
        }
    }

    public string PERSEXT
    {
        get
        {
            return this.pERSEXTField;
        }
        set
        {
            this.pERSEXTField = value;
        }
    }

    public string FORMELNR
    {
        get
        {
            return this.fORMELNRField;
        }
        set
        {
            this.fORMELNRField = value;
        }
    }

    public decimal FRMVAL1
    {
        get
        {
            return this.fRMVAL1Field;
        }
        set
        {
            this.fRMVAL1Field = value;
        }
    }

    public decimal FRMVAL2
    {
        get
        {
            return this.fRMVAL2Field;
        }
        set
        {
            this.fRMVAL2Field = value;
        }
    }

    public decimal FRMVAL3
    {
        get
        {
            return this.fRMVAL3Field;
        }
        set
        {
            this.fRMVAL3Field = value;
        }
    }

    public decimal FRMVAL4
    {
        get
        {
            return this.fRMVAL4Field;
        }
        set
        {
            this.fRMVAL4Field = value;
        }
    }

    public decimal FRMVAL5
    {
        get
        {
            return this.fRMVAL5Field;
        }
        set
        {
            this.fRMVAL5Field = value;
        }
    }

    public byte USERF1_NUM
    {
        get
        {
            return this.uSERF1_NUMField;
        }
        set
        {
            this.uSERF1_NUMField = value;
        }
    }

    public decimal USERF2_NUM
    {
        get
        {
            return this.uSERF2_NUMField;
        }
        set
        {
            this.uSERF2_NUMField = value;
        }
    }

    public string USERF1_TXT
    {
        get
        {
            return this.uSERF1_TXTField;
        }
        set
        {
            this.uSERF1_TXTField = value;
        }
    }

    public string USERF2_TXT
    {
        get
        {
            return this.uSERF2_TXTField;
        }
        set
        {
            this.uSERF2_TXTField = value;
        }
    }

    public string PRS_CHG
    {
        get
        {
            return this.pRS_CHGField;
        }
        set
        {
            this.pRS_CHGField = value;
        }
    }

    public string MWSKZ
    {
        get
        {
            return this.mWSKZField;
        }
        set
        {
            this.mWSKZField = value;
        }
    }

    public decimal MWSPR
    {
        get
        {
            return this.mWSPRField;
        }
        set
        {
            this.mWSPRField = value;
        }
    }
}

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class CONTRACTItemItem1
{
    private byte sATZARTField;

    private ushort mANDTField;

    private string aSNUMField;

    private string sPRASField;

    private string aSKTXField;

    private string mEINSField;

    private string lBNUMField;

    private byte aUSGBField;

    private string sTLVPOSField;

    public byte SATZART
    {
        get
        {
            return this.sATZARTField;
        }
        set
        {
            this.sATZARTField = value;
        }
    }

    public ushort MANDT
    {
        get
        {
            return this.mANDTField;
        }
        set
        {
            this.mANDTField = value;
        }
    }

    public string ASNUM
    {
        get
        {
            return this.aSNUMField;
        }
        set
        {
            this.aSNUMField = value;
        }
    }

    public string SPRAS
    {
        get
        {
            return this.sPRASField;
        }
        set
        {
            this.sPRASField = value;
        }
    }

    public string ASKTX
    {
        get
        {
            return this.aSKTXField;
        }
        set
        {
            this.aSKTXField = value;
        }
    }

    public string MEINS
    {
        get
        {
            return this.mEINSField;
        }
        set
        {
            this.mEINSField = value;
        }
    }

    public string LBNUM
    {
        get
        {
            return this.lBNUMField;
        }
        set
        {
            this.lBNUMField = value;
        }
    }

    public byte AUSGB
    {
        get
        {
            return this.aUSGBField;
        }
        set
        {
            this.aUSGBField = value;
        }
    }

    public string STLVPOS
    {
        get
        {
            return this.sTLVPOSField;
        }
        set
        {
            this.sTLVPOSField = value;
        }
    }
}

[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class CONTRACTItemITEMS
{
    private CONTRACTItemITEMSItem itemField;

    public CONTRACTItemITEMSItem item
    {
        get
        {
            return this.itemField;
        }
        set
        {
            this.itemField = value;
        }
    }
}
