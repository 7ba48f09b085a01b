using System;
using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class CONTRACTItemORDER_HEAD {
    
    private ulong pO_NUMBERField;
    
    private string cO_CODEField;
    
    private string dOC_CATField;
    
    private string dOC_TYPEField;
    
    private string cNTRL_INDField;
    
    private string dELETE_INDField;
    
    private string sTATUSField;
    
    private System.DateTime cREATED_ONField;
    
    private string cREATED_BYField;
    
    private byte iTEM_INTVLField;
    
    private byte lAST_ITEMField;
    
    private ushort vENDORField;
    
    private string lANGUAGEField;
    
    private byte pMNTTRMSField;
    
    private byte dSCNT1_TOField;
    
    private byte dSCNT2_TOField;
    
    private byte dSCNT3_TOField;
    
    private decimal cASH_DISC1Field;
    
    private decimal cASH_DISC2Field;
    
    private string pURCH_ORGField;
    
    private string pUR_GROUPField;
    
    private string cURRENCYField;
    
    private decimal eXCH_RATEField;
    
    private string eX_RATE_FXField;
    
    private System.DateTime dOC_DATEField;
    
    private System.DateTime vPER_STARTField;
    
    private System.DateTime vPER_ENDField;
    
    private string aPPLIC_BYField;
    
    private string qUOT_DEADField;
    
    private string bINDG_PERField;
    
    private string wARRANTYField;
    
    private string bIDINV_NOField;
    
    private string qUOTATIONField;
    
    private string qUOT_DATEField;
    
    private string rEF_1Field;
    
    private string sALES_PERSField;
    
    private string tELEPHONEField;
    
    private string sUPPL_VENDField;
    
    private string cUSTOMERField;
    
    private string aGREEMENTField;
    
    private string rEJ_REASONField;
    
    private string cOMPL_DLVField;
    
    private string gR_MESSAGEField;
    
    private string sUPPL_PLNTField;
    
    private string rCVG_VENDField;
    
    private string iNCOTERMS1Field;
    
    private string iNCOTERMS2Field;
    
    private decimal tARGET_VALField;
    
    private string cOLL_NOField;
    
    private string dOC_CONDField;
    
    private string pROCEDUREField;
    
    private string uPDATE_GRPField;
    
    private string dIFF_INVField;
    
    private string eXPORT_NOField;
    
    private string oUR_REFField;
    
    private string lOGSYSTEMField;
    
    private byte sUBITEMINTField;
    
    private string mAST_CONDField;
    
    private string rEL_GROUPField;
    
    private string rEL_STRATField;
    
    private string rEL_INDField;
    
    private string rEL_STATUSField;
    
    private string sUBJ_TO_RField;
    
    private string tAXR_CNTRYField;
    
    private string sCHED_INDField;
    
    private string vEND_NAMEField;
    
    private string cURRENCY_ISOField;
    
    private decimal eXCH_RATE_CMField;
    
    private string hOLDField;
    
    /// <remarks/>
    public ulong PO_NUMBER {
        get {
            return this.pO_NUMBERField;
        }
        set {
            this.pO_NUMBERField = value;
        }
    }
    
    /// <remarks/>
    public string CO_CODE {
        get {
            return this.cO_CODEField;
        }
        set {
            this.cO_CODEField = value;
        }
    }
    
    /// <remarks/>
    public string DOC_CAT {
        get {
            return this.dOC_CATField;
        }
        set {
            this.dOC_CATField = value;
        }
    }
    
    /// <remarks/>
    public string DOC_TYPE {
        get {
            return this.dOC_TYPEField;
        }
        set {
            this.dOC_TYPEField = value;
        }
    }
    
    /// <remarks/>
    public string CNTRL_IND {
        get {
            return this.cNTRL_INDField;
        }
        set {
            this.cNTRL_INDField = value;
        }
    }
    
    /// <remarks/>
    public string DELETE_IND {
        get {
            return this.dELETE_INDField;
        }
        set {
            this.dELETE_INDField = value;
        }
    }
    
    /// <remarks/>
    public string STATUS {
        get {
            return this.sTATUSField;
        }
        set {
            this.sTATUSField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime CREATED_ON {
        get {
            return this.cREATED_ONField;
        }
        set {
            this.cREATED_ONField = value;
        }
    }
    
    /// <remarks/>
    public string CREATED_BY {
        get {
            return this.cREATED_BYField;
        }
        set {
            this.cREATED_BYField = value;
        }
    }
    
    /// <remarks/>
    public byte ITEM_INTVL {
        get {
            return this.iTEM_INTVLField;
        }
        set {
            this.iTEM_INTVLField = value;
        }
    }
    
    /// <remarks/>
    public byte LAST_ITEM {
        get {
            return this.lAST_ITEMField;
        }
        set {
            this.lAST_ITEMField = value;
        }
    }
    
    /// <remarks/>
    public ushort VENDOR {
        get {
            return this.vENDORField;
        }
        set {
            this.vENDORField = value;
        }
    }
    
    /// <remarks/>
    public string LANGUAGE {
        get {
            return this.lANGUAGEField;
        }
        set {
            this.lANGUAGEField = value;
        }
    }
    
    /// <remarks/>
    public byte PMNTTRMS {
        get {
            return this.pMNTTRMSField;
        }
        set {
            this.pMNTTRMSField = value;
        }
    }
    
    /// <remarks/>
    public byte DSCNT1_TO {
        get {
            return this.dSCNT1_TOField;
        }
        set {
            this.dSCNT1_TOField = value;
        }
    }
    
    /// <remarks/>
    public byte DSCNT2_TO {
        get {
            return this.dSCNT2_TOField;
        }
        set {
            this.dSCNT2_TOField = value;
        }
    }
    
    /// <remarks/>
    public byte DSCNT3_TO {
        get {
            return this.dSCNT3_TOField;
        }
        set {
            this.dSCNT3_TOField = value;
        }
    }
    
    /// <remarks/>
    public decimal CASH_DISC1 {
        get {
            return this.cASH_DISC1Field;
        }
        set {
            this.cASH_DISC1Field = value;
        }
    }
    
    /// <remarks/>
    public decimal CASH_DISC2 {
        get {
            return this.cASH_DISC2Field;
        }
        set {
            this.cASH_DISC2Field = value;
        }
    }
    
    /// <remarks/>
    public string PURCH_ORG {
        get {
            return this.pURCH_ORGField;
        }
        set {
            this.pURCH_ORGField = value;
        }
    }
    
    /// <remarks/>
    public string PUR_GROUP {
        get {
            return this.pUR_GROUPField;
        }
        set {
            this.pUR_GROUPField = value;
        }
    }
    
    /// <remarks/>
    public string CURRENCY {
        get {
            return this.cURRENCYField;
        }
        set {
            this.cURRENCYField = value;
        }
    }
    
    /// <remarks/>
    public decimal EXCH_RATE {
        get {
            return this.eXCH_RATEField;
        }
        set {
            this.eXCH_RATEField = value;
        }
    }
    
    /// <remarks/>
    public string EX_RATE_FX {
        get {
            return this.eX_RATE_FXField;
        }
        set {
            this.eX_RATE_FXField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime DOC_DATE {
        get {
            return this.dOC_DATEField;
        }
        set {
            this.dOC_DATEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime VPER_START {
        get {
            return this.vPER_STARTField;
        }
        set {
            this.vPER_STARTField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime VPER_END {
        get {
            return this.vPER_ENDField;
        }
        set {
            this.vPER_ENDField = value;
        }
    }
    
    /// <remarks/>
    public string APPLIC_BY {
        get {
            return this.aPPLIC_BYField;
        }
        set {
            this.aPPLIC_BYField = value;
        }
    }
    
    /// <remarks/>
    public string QUOT_DEAD {
        get {
            return this.qUOT_DEADField;
        }
        set {
            this.qUOT_DEADField = value;
        }
    }
    
    /// <remarks/>
    public string BINDG_PER {
        get {
            return this.bINDG_PERField;
        }
        set {
            this.bINDG_PERField = value;
        }
    }
    
    /// <remarks/>
    public string WARRANTY {
        get {
            return this.wARRANTYField;
        }
        set {
            this.wARRANTYField = value;
        }
    }
    
    /// <remarks/>
    public string BIDINV_NO {
        get {
            return this.bIDINV_NOField;
        }
        set {
            this.bIDINV_NOField = value;
        }
    }
    
    /// <remarks/>
    public string QUOTATION {
        get {
            return this.qUOTATIONField;
        }
        set {
            this.qUOTATIONField = value;
        }
    }
    
    /// <remarks/>
    public string QUOT_DATE {
        get {
            return this.qUOT_DATEField;
        }
        set {
            this.qUOT_DATEField = value;
        }
    }
    
    /// <remarks/>
    public string REF_1 {
        get {
            return this.rEF_1Field;
        }
        set {
            this.rEF_1Field = value;
        }
    }
    
    /// <remarks/>
    public string SALES_PERS {
        get {
            return this.sALES_PERSField;
        }
        set {
            this.sALES_PERSField = value;
        }
    }
    
    /// <remarks/>
    public string TELEPHONE {
        get {
            return this.tELEPHONEField;
        }
        set {
            this.tELEPHONEField = value;
        }
    }
    
    /// <remarks/>
    public string SUPPL_VEND {
        get {
            return this.sUPPL_VENDField;
        }
        set {
            this.sUPPL_VENDField = value;
        }
    }
    
    /// <remarks/>
    public string CUSTOMER {
        get {
            return this.cUSTOMERField;
        }
        set {
            this.cUSTOMERField = value;
        }
    }
    
    /// <remarks/>
    public string AGREEMENT {
        get {
            return this.aGREEMENTField;
        }
        set {
            this.aGREEMENTField = value;
        }
    }
    
    /// <remarks/>
    public string REJ_REASON {
        get {
            return this.rEJ_REASONField;
        }
        set {
            this.rEJ_REASONField = value;
        }
    }
    
    /// <remarks/>
    public string COMPL_DLV {
        get {
            return this.cOMPL_DLVField;
        }
        set {
            this.cOMPL_DLVField = value;
        }
    }
    
    /// <remarks/>
    public string GR_MESSAGE {
        get {
            return this.gR_MESSAGEField;
        }
        set {
            this.gR_MESSAGEField = value;
        }
    }
    
    /// <remarks/>
    public string SUPPL_PLNT {
        get {
            return this.sUPPL_PLNTField;
        }
        set {
            this.sUPPL_PLNTField = value;
        }
    }
    
    /// <remarks/>
    public string RCVG_VEND {
        get {
            return this.rCVG_VENDField;
        }
        set {
            this.rCVG_VENDField = value;
        }
    }
    
    /// <remarks/>
    public string INCOTERMS1 {
        get {
            return this.iNCOTERMS1Field;
        }
        set {
            this.iNCOTERMS1Field = value;
        }
    }
    
    /// <remarks/>
    public string INCOTERMS2 {
        get {
            return this.iNCOTERMS2Field;
        }
        set {
            this.iNCOTERMS2Field = value;
        }
    }
    
    /// <remarks/>
    public decimal TARGET_VAL {
        get {
            return this.tARGET_VALField;
        }
        set {
            this.tARGET_VALField = value;
        }
    }
    
    /// <remarks/>
    public string COLL_NO {
        get {
            return this.cOLL_NOField;
        }
        set {
            this.cOLL_NOField = value;
        }
    }
    
    /// <remarks/>
    public string DOC_COND {
        get {
            return this.dOC_CONDField;
        }
        set {
            this.dOC_CONDField = value;
        }
    }
    
    /// <remarks/>
    public string PROCEDURE {
        get {
            return this.pROCEDUREField;
        }
        set {
            this.pROCEDUREField = value;
        }
    }
    
    /// <remarks/>
    public string UPDATE_GRP {
        get {
            return this.uPDATE_GRPField;
        }
        set {
            this.uPDATE_GRPField = value;
        }
    }
    
    /// <remarks/>
    public string DIFF_INV {
        get {
            return this.dIFF_INVField;
        }
        set {
            this.dIFF_INVField = value;
        }
    }
    
    /// <remarks/>
    public string EXPORT_NO {
        get {
            return this.eXPORT_NOField;
        }
        set {
            this.eXPORT_NOField = value;
        }
    }
    
    /// <remarks/>
    public string OUR_REF {
        get {
            return this.oUR_REFField;
        }
        set {
            this.oUR_REFField = value;
        }
    }
    
    /// <remarks/>
    public string LOGSYSTEM {
        get {
            return this.lOGSYSTEMField;
        }
        set {
            this.lOGSYSTEMField = value;
        }
    }
    
    /// <remarks/>
    public byte SUBITEMINT {
        get {
            return this.sUBITEMINTField;
        }
        set {
            this.sUBITEMINTField = value;
        }
    }
    
    /// <remarks/>
    public string MAST_COND {
        get {
            return this.mAST_CONDField;
        }
        set {
            this.mAST_CONDField = value;
        }
    }
    
    /// <remarks/>
    public string REL_GROUP {
        get {
            return this.rEL_GROUPField;
        }
        set {
            this.rEL_GROUPField = value;
        }
    }
    
    /// <remarks/>
    public string REL_STRAT {
        get {
            return this.rEL_STRATField;
        }
        set {
            this.rEL_STRATField = value;
        }
    }
    
    /// <remarks/>
    public string REL_IND {
        get {
            return this.rEL_INDField;
        }
        set {
            this.rEL_INDField = value;
        }
    }
    
    /// <remarks/>
    public string REL_STATUS {
        get {
            return this.rEL_STATUSField;
        }
        set {
            this.rEL_STATUSField = value;
        }
    }
    
    /// <remarks/>
    public string SUBJ_TO_R {
        get {
            return this.sUBJ_TO_RField;
        }
        set {
            this.sUBJ_TO_RField = value;
        }
    }
    
    /// <remarks/>
    public string TAXR_CNTRY {
        get {
            return this.tAXR_CNTRYField;
        }
        set {
            this.tAXR_CNTRYField = value;
        }
    }
    
    /// <remarks/>
    public string SCHED_IND {
        get {
            return this.sCHED_INDField;
        }
        set {
            this.sCHED_INDField = value;
        }
    }
    
    /// <remarks/>
    public string VEND_NAME {
        get {
            return this.vEND_NAMEField;
        }
        set {
            this.vEND_NAMEField = value;
        }
    }
    
    /// <remarks/>
    public string CURRENCY_ISO {
        get {
            return this.cURRENCY_ISOField;
        }
        set {
            this.cURRENCY_ISOField = value;
        }
    }
    
    /// <remarks/>
    public decimal EXCH_RATE_CM {
        get {
            return this.eXCH_RATE_CMField;
        }
        set {
            this.eXCH_RATE_CMField = value;
        }
    }
    
    /// <remarks/>
    public string HOLD {
        get {
            return this.hOLDField;
        }
        set {
            this.hOLDField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class CONTRACTItemORDER_ADDRESS {
    
    private ushort aDDRNUMBERField;
    
    private string aDDRHANDLEField;
    
    private string nATIONField;
    
    private System.DateTime dATEField;
    
    private System.DateTime dATE_FROMField;
    
    private System.DateTime dATE_TOField;
    
    private byte tITLEField;
    
    private string nAME1Field;
    
    private string nAME2Field;
    
    private string nAME3Field;
    
    private string nAME4Field;
    
    private string nAME_TXTField;
    
    private string nAME_COField;
    
    private string cITY1Field;
    
    private string cITY2Field;
    
    private string cITY_CODEField;
    
    private string cITYP_CODEField;
    
    private string cHCKSTATUSField;
    
    private ushort pOST_CODE1Field;
    
    private string pOST_CODE2Field;
    
    private string pOST_CODE3Field;
    
    private string pO_BOXField;
    
    private string pO_BOX_NUMField;
    
    private string pO_BOX_LOCField;
    
    private string cITY_CODE2Field;
    
    private string pO_BOX_REGField;
    
    private string pO_BOX_CTYField;
    
    private string pOSTALAREAField;
    
    private string tRANSPZONEField;
    
    private string sTREETField;
    
    private string sTREETCODEField;
    
    private string sTREETABBRField;
    
    private byte hOUSE_NUM1Field;
    
    private string hOUSE_NUM2Field;
    
    private string hOUSE_NUM3Field;
    
    private string sTR_SUPPL1Field;
    
    private string sTR_SUPPL2Field;
    
    private string lOCATIONField;
    
    private string bUILDINGField;
    
    private string fLOORField;
    
    private string rOOMNUMBERField;
    
    private string cOUNTRYField;
    
    private string lANGUField;
    
    private string rEGIONField;
    
    private string sORT1Field;
    
    private string sORT2Field;
    
    private string sORT_PHNField;
    
    private string aDDRORIGINField;
    
    private string eXTENSION1Field;
    
    private string eXTENSION2Field;
    
    private string tIME_ZONEField;
    
    private string tAXJURCODEField;
    
    private string aDDRESS_IDField;
    
    private string rEMARKField;
    
    private string dEFLT_COMMField;
    
    private string tEL_NUMBERField;
    
    private string tEL_EXTENSField;
    
    private string fAX_NUMBERField;
    
    private string fAX_EXTENSField;
    
    private string bUILD_LONGField;
    
    /// <remarks/>
    public ushort ADDRNUMBER {
        get {
            return this.aDDRNUMBERField;
        }
        set {
            this.aDDRNUMBERField = value;
        }
    }
    
    /// <remarks/>
    public string ADDRHANDLE {
        get {
            return this.aDDRHANDLEField;
        }
        set {
            this.aDDRHANDLEField = value;
        }
    }
    
    /// <remarks/>
    public string NATION {
        get {
            return this.nATIONField;
        }
        set {
            this.nATIONField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime DATE {
        get {
            return this.dATEField;
        }
        set {
            this.dATEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime DATE_FROM {
        get {
            return this.dATE_FROMField;
        }
        set {
            this.dATE_FROMField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime DATE_TO {
        get {
            return this.dATE_TOField;
        }
        set {
            this.dATE_TOField = value;
        }
    }
    
    /// <remarks/>
    public byte TITLE {
        get {
            return this.tITLEField;
        }
        set {
            this.tITLEField = value;
        }
    }
    
    /// <remarks/>
    public string NAME1 {
        get {
            return this.nAME1Field;
        }
        set {
            this.nAME1Field = value;
        }
    }
    
    /// <remarks/>
    public string NAME2 {
        get {
            return this.nAME2Field;
        }
        set {
            this.nAME2Field = value;
        }
    }
    
    /// <remarks/>
    public string NAME3 {
        get {
            return this.nAME3Field;
        }
        set {
            this.nAME3Field = value;
        }
    }
    
    /// <remarks/>
    public string NAME4 {
        get {
            return this.nAME4Field;
        }
        set {
            this.nAME4Field = value;
        }
    }
    
    /// <remarks/>
    public string NAME_TXT {
        get {
            return this.nAME_TXTField;
        }
        set {
            this.nAME_TXTField = value;
        }
    }
    
    /// <remarks/>
    public string NAME_CO {
        get {
            return this.nAME_COField;
        }
        set {
            this.nAME_COField = value;
        }
    }
    
    /// <remarks/>
    public string CITY1 {
        get {
            return this.cITY1Field;
        }
        set {
            this.cITY1Field = value;
        }
    }
    
    /// <remarks/>
    public string CITY2 {
        get {
            return this.cITY2Field;
        }
        set {
            this.cITY2Field = value;
        }
    }
    
    /// <remarks/>
    public string CITY_CODE {
        get {
            return this.cITY_CODEField;
        }
        set {
            this.cITY_CODEField = value;
        }
    }
    
    /// <remarks/>
    public string CITYP_CODE {
        get {
            return this.cITYP_CODEField;
        }
        set {
            this.cITYP_CODEField = value;
        }
    }
    
    /// <remarks/>
    public string CHCKSTATUS {
        get {
            return this.cHCKSTATUSField;
        }
        set {
            this.cHCKSTATUSField = value;
        }
    }
    
    /// <remarks/>
    public ushort POST_CODE1 {
        get {
            return this.pOST_CODE1Field;
        }
        set {
            this.pOST_CODE1Field = value;
        }
    }
    
    /// <remarks/>
    public string POST_CODE2 {
        get {
            return this.pOST_CODE2Field;
        }
        set {
            this.pOST_CODE2Field = value;
        }
    }
    
    /// <remarks/>
    public string POST_CODE3 {
        get {
            return this.pOST_CODE3Field;
        }
        set {
            this.pOST_CODE3Field = value;
        }
    }
    
    /// <remarks/>
    public string PO_BOX {
        get {
            return this.pO_BOXField;
        }
        set {
            this.pO_BOXField = value;
        }
    }
    
    /// <remarks/>
    public string PO_BOX_NUM {
        get {
            return this.pO_BOX_NUMField;
        }
        set {
            this.pO_BOX_NUMField = value;
        }
    }
    
    /// <remarks/>
    public string PO_BOX_LOC {
        get {
            return this.pO_BOX_LOCField;
        }
        set {
            this.pO_BOX_LOCField = value;
        }
    }
    
    /// <remarks/>
    public string CITY_CODE2 {
        get {
            return this.cITY_CODE2Field;
        }
        set {
            this.cITY_CODE2Field = value;
        }
    }
    
    /// <remarks/>
    public string PO_BOX_REG {
        get {
            return this.pO_BOX_REGField;
        }
        set {
            this.pO_BOX_REGField = value;
        }
    }
    
    /// <remarks/>
    public string PO_BOX_CTY {
        get {
            return this.pO_BOX_CTYField;
        }
        set {
            this.pO_BOX_CTYField = value;
        }
    }
    
    /// <remarks/>
    public string POSTALAREA {
        get {
            return this.pOSTALAREAField;
        }
        set {
            this.pOSTALAREAField = value;
        }
    }
    
    /// <remarks/>
    public string TRANSPZONE {
        get {
            return this.tRANSPZONEField;
        }
        set {
            this.tRANSPZONEField = value;
        }
    }
    
    /// <remarks/>
    public string STREET {
        get {
            return this.sTREETField;
        }
        set {
            this.sTREETField = value;
        }
    }
    
    /// <remarks/>
    public string STREETCODE {
        get {
            return this.sTREETCODEField;
        }
        set {
            this.sTREETCODEField = value;
        }
    }
    
    /// <remarks/>
    public string STREETABBR {
        get {
            return this.sTREETABBRField;
        }
        set {
            this.sTREETABBRField = value;
        }
    }
    
    /// <remarks/>
    public byte HOUSE_NUM1 {
        get {
            return this.hOUSE_NUM1Field;
        }
        set {
            this.hOUSE_NUM1Field = value;
        }
    }
    
    /// <remarks/>
    public string HOUSE_NUM2 {
        get {
            return this.hOUSE_NUM2Field;
        }
        set {
            this.hOUSE_NUM2Field = value;
        }
    }
    
    /// <remarks/>
    public string HOUSE_NUM3 {
        get {
            return this.hOUSE_NUM3Field;
        }
        set {
            this.hOUSE_NUM3Field = value;
        }
    }
    
    /// <remarks/>
    public string STR_SUPPL1 {
        get {
            return this.sTR_SUPPL1Field;
        }
        set {
            this.sTR_SUPPL1Field = value;
        }
    }
    
    /// <remarks/>
    public string STR_SUPPL2 {
        get {
            return this.sTR_SUPPL2Field;
        }
        set {
            this.sTR_SUPPL2Field = value;
        }
    }
    
    /// <remarks/>
    public string LOCATION {
        get {
            return this.lOCATIONField;
        }
        set {
            this.lOCATIONField = value;
        }
    }
    
    /// <remarks/>
    public string BUILDING {
        get {
            return this.bUILDINGField;
        }
        set {
            this.bUILDINGField = value;
        }
    }
    
    /// <remarks/>
    public string FLOOR {
        get {
            return this.fLOORField;
        }
        set {
            this.fLOORField = value;
        }
    }
    
    /// <remarks/>
    public string ROOMNUMBER {
        get {
            return this.rOOMNUMBERField;
        }
        set {
            this.rOOMNUMBERField = value;
        }
    }
    
    /// <remarks/>
    public string COUNTRY {
        get {
            return this.cOUNTRYField;
        }
        set {
            this.cOUNTRYField = value;
        }
    }
    
    /// <remarks/>
    public string LANGU {
        get {
            return this.lANGUField;
        }
        set {
            this.lANGUField = value;
        }
    }
    
    /// <remarks/>
    public string REGION {
        get {
            return this.rEGIONField;
        }
        set {
            this.rEGIONField = value;
        }
    }
    
    /// <remarks/>
    public string SORT1 {
        get {
            return this.sORT1Field;
        }
        set {
            this.sORT1Field = value;
        }
    }
    
    /// <remarks/>
    public string SORT2 {
        get {
            return this.sORT2Field;
        }
        set {
            this.sORT2Field = value;
        }
    }
    
    /// <remarks/>
    public string SORT_PHN {
        get {
            return this.sORT_PHNField;
        }
        set {
            this.sORT_PHNField = value;
        }
    }
    
    /// <remarks/>
    public string ADDRORIGIN {
        get {
            return this.aDDRORIGINField;
        }
        set {
            this.aDDRORIGINField = value;
        }
    }
    
    /// <remarks/>
    public string EXTENSION1 {
        get {
            return this.eXTENSION1Field;
        }
        set {
            this.eXTENSION1Field = value;
        }
    }
    
    /// <remarks/>
    public string EXTENSION2 {
        get {
            return this.eXTENSION2Field;
        }
        set {
            this.eXTENSION2Field = value;
        }
    }
    
    /// <remarks/>
    public string TIME_ZONE {
        get {
            return this.tIME_ZONEField;
        }
        set {
            this.tIME_ZONEField = value;
        }
    }
    
    /// <remarks/>
    public string TAXJURCODE {
        get {
            return this.tAXJURCODEField;
        }
        set {
            this.tAXJURCODEField = value;
        }
    }
    
    /// <remarks/>
    public string ADDRESS_ID {
        get {
            return this.aDDRESS_IDField;
        }
        set {
            this.aDDRESS_IDField = value;
        }
    }
    
    /// <remarks/>
    public string REMARK {
        get {
            return this.rEMARKField;
        }
        set {
            this.rEMARKField = value;
        }
    }
    
    /// <remarks/>
    public string DEFLT_COMM {
        get {
            return this.dEFLT_COMMField;
        }
        set {
            this.dEFLT_COMMField = value;
        }
    }
    
    /// <remarks/>
    public string TEL_NUMBER {
        get {
            return this.tEL_NUMBERField;
        }
        set {
            this.tEL_NUMBERField = value;
        }
    }
    
    /// <remarks/>
    public string TEL_EXTENS {
        get {
            return this.tEL_EXTENSField;
        }
        set {
            this.tEL_EXTENSField = value;
        }
    }
    
    /// <remarks/>
    public string FAX_NUMBER {
        get {
            return this.fAX_NUMBERField;
        }
        set {
            this.fAX_NUMBERField = value;
        }
    }
    
    /// <remarks/>
    public string FAX_EXTENS {
        get {
            return this.fAX_EXTENSField;
        }
        set {
            this.fAX_EXTENSField = value;
        }
    }
    
    /// <remarks/>
    public string BUILD_LONG {
        get {
            return this.bUILD_LONGField;
        }
        set {
            this.bUILD_LONGField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class CONTRACTItemBAPI_MDRV {
    
    private CONTRACTItemBAPI_MDRVItem itemField;
    
    /// <remarks/>
    public CONTRACTItemBAPI_MDRVItem item {
        get {
            return this.itemField;
        }
        set {
            this.itemField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class CONTRACTItemBAPI_MDRVItem {
    
    private byte sATZARTField;
    
    private ushort mANDTField;
    
    private ulong eBELNField;
    
    private byte eBELPField;
    
    private string bSTYPField;
    
    private string bEDATField;
    
    private string wERKSField;
    
    private string wAERSField;
    
    private ushort lIFNRField;
    
    private string eKORGField;
    
    private string eKGRPField;
    
    private ushort pACKNOField;
    
    private string tXZ01Field;
    
    private byte pSTYPField;
    
    private string kNTTPField;
    
    private string kZVBRField;
    
    private string mATKLField;
    
    /// <remarks/>
    public byte SATZART {
        get {
            return this.sATZARTField;
        }
        set {
            this.sATZARTField = value;
        }
    }
    
    /// <remarks/>
    public ushort MANDT {
        get {
            return this.mANDTField;
        }
        set {
            this.mANDTField = value;
        }
    }
    
    /// <remarks/>
    public ulong EBELN {
        get {
            return this.eBELNField;
        }
        set {
            this.eBELNField = value;
        }
    }
    
    /// <remarks/>
    public byte EBELP {
        get {
            return this.eBELPField;
        }
        set {
            this.eBELPField = value;
        }
    }
    
    /// <remarks/>
    public string BSTYP {
        get {
            return this.bSTYPField;
        }
        set {
            this.bSTYPField = value;
        }
    }
    
    /// <remarks/>
    public string BEDAT {
        get {
            return this.bEDATField;
        }
        set {
            this.bEDATField = value;
        }
    }
    
    /// <remarks/>
    public string WERKS {
        get {
            return this.wERKSField;
        }
        set {
            this.wERKSField = value;
        }
    }
    
    /// <remarks/>
    public string WAERS {
        get {
            return this.wAERSField;
        }
        set {
            this.wAERSField = value;
        }
    }
    
    /// <remarks/>
    public ushort LIFNR {
        get {
            return this.lIFNRField;
        }
        set {
            this.lIFNRField = value;
        }
    }
    
    /// <remarks/>
    public string EKORG {
        get {
            return this.eKORGField;
        }
        set {
            this.eKORGField = value;
        }
    }
    
    /// <remarks/>
    public string EKGRP {
        get {
            return this.eKGRPField;
        }
        set {
            this.eKGRPField = value;
        }
    }
    
    /// <remarks/>
    public ushort PACKNO {
        get {
            return this.pACKNOField;
        }
        set {
            this.pACKNOField = value;
        }
    }
    
    /// <remarks/>
    public string TXZ01 {
        get {
            return this.tXZ01Field;
        }
        set {
            this.tXZ01Field = value;
        }
    }
    
    /// <remarks/>
    public byte PSTYP {
        get {
            return this.pSTYPField;
        }
        set {
            this.pSTYPField = value;
        }
    }
    
    /// <remarks/>
    public string KNTTP {
        get {
            return this.kNTTPField;
        }
        set {
            this.kNTTPField = value;
        }
    }
    
    /// <remarks/>
    public string KZVBR {
        get {
            return this.kZVBRField;
        }
        set {
            this.kZVBRField = value;
        }
    }
    
    /// <remarks/>
    public string MATKL {
        get {
            return this.mATKLField;
        }
        set {
            this.mATKLField = value;
        }
    }
}
