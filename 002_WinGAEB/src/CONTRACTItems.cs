[System.Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlType(AnonymousType = true)]
public class CONTRACTItemItem2
{
    private ushort pCKG_NOField;
    private ushort lINE_NOField;
    private string tEXT_IDField;
    private string fORMAT_COLField;
    private string tEXT_LINEField;

    public ushort PCKG_NO
    {
        get { return pCKG_NOField; }
        set { pCKG_NOField = value; }
    }

    public ushort LINE_NO
    {
        get { return lINE_NOField; }
        set { lINE_NOField = value; }
    }

    public string TEXT_ID
    {
        get { return tEXT_IDField; }
        set { tEXT_IDField = value; }
    }

    public string FORMAT_COL
    {
        get { return fORMAT_COLField; }
        set { fORMAT_COLField = value; }
    }

    public string TEXT_LINE
    {
        get { return tEXT_LINEField; }
        set { tEXT_LINEField = value; }
    }
}

[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlType(AnonymousType = true)]
[System.Diagnostics.DebuggerStepThrough]
public class CONTRACTItemItem3
{
    private string sERVICEField;
    private string tEXT_IDField;
    private string fORMAT_COLField;
    private string tEXT_LINEField;

    public string SERVICE
    {
        get { return sERVICEField; }
        set { sERVICEField = value; }
    }

    public string TEXT_ID
    {
        get { return tEXT_IDField; }
        set { tEXT_IDField = value; }
    }

    public string FORMAT_COL
    {
        get { return fORMAT_COLField; }
        set { fORMAT_COLField = value; }
    }

    public string TEXT_LINE
    {
        get { return tEXT_LINEField; }
        set { tEXT_LINEField = value; }
    }
}

[System.Serializable]
[System.Xml.Serialization.XmlType(AnonymousType = true)]
[System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.3038")]
[System.Diagnostics.DebuggerStepThrough]
[System.ComponentModel.DesignerCategory("code")]
public class CONTRACTItemEXTENSIONDATA
{
    private string eXTTYPESField;
    private string eXTSCHEMField;
    private string eXTDATAField;

    public string EXTTYPES
    {
        get { return eXTTYPESField; }
        set { eXTTYPESField = value; }
    }

    public string EXTSCHEM
    {
        get { return eXTSCHEMField; }
        set { eXTSCHEMField = value; }
    }

    public string EXTDATA
    {
        get { return eXTDATAField; }
        set { eXTDATAField = value; }
    }
}
