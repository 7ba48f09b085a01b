using System.Xml.Serialization;

[System.Serializable]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.Diagnostics.DebuggerStepThrough]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
[System.ComponentModel.DesignerCategory("code")]
public class CONTRACT {

    private CONTRACTItem itemField;

    public CONTRACTItem item {
        get {
            return this.itemField;
        }
        set {
            this.itemField = value;
        }
    }

public static bool Deserialize(string xml, out CONTRACT obj, out System.Exception exception)
{
   exception = null;
   obj = null;
   try
   {
      var stringReader = new System.IO.StringReader(xml);
      var reader = new System.Xml.XmlTextReader(stringReader);
      reader.XmlResolver = null;
      var serializer = new XmlSerializer(typeof(CONTRACT));
      obj = (CONTRACT)serializer.Deserialize(reader);
      return true;
   }
   catch (System.Exception ex)
   {
      exception = ex;
      return false;
   }
}
public static bool LoadFromFile(string fileName, out CONTRACT obj, out System.Exception exception)
{
   exception = null;
   obj = null;
   try
   {
      var fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
      var streamReader = new System.IO.StreamReader(fileStream);
      var xml = streamReader.ReadToEnd();
      streamReader.Close();
      fileStream.Close();
      
      return Deserialize(xml, out obj, out exception);
   }
   catch (System.Exception ex)
   {
      exception = ex;
      return false;
   }
}
}

[System.Serializable]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.ComponentModel.DesignerCategory("code")]
[System.Diagnostics.DebuggerStepThrough]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
public class CONTRACTItem {
    
    private CONTRACTItemORDER_HEAD oRDER_HEADField;
    
    private CONTRACTItemORDER_ADDRESS oRDER_ADDRESSField;
    
    private CONTRACTItemBAPI_MDRV bAPI_MDRVField;
    
    private CONTRACTItemItem[] bAPI_ESLLField;
    
    private string bAPI_ESUCField;
    
    private string bAPI_EKKNField;
    
    private string bAPI_ESKLField;
    
    private CONTRACTItemItem1[] bAPI_ASMDField;
    
    private string hEADER_TEXTSField;
    
    private CONTRACTItemITEMS iTEMSField;
    
    private string iTEM_TEXTSField;
    
    private CONTRACTItemItem2[] sERVICES_TEXTSField;
    
    private CONTRACTItemItem3[] sERVMAST_TEXTSField;
    
    private string pMORDER_HEADField;
    
    private string pMORDER_ACTIVITYField;
    
    private string pMORDER_PARTNERSField;
    
    private string pMORDER_HEAD_TEXTSField;
    
    private string pMORDER_ACT_TEXTSField;

    private string pMORDER_FUNCTLOCField;
    
    private CONTRACTItemEXTENSIONDATA eXTENSIONDATAField;
    
    public CONTRACTItemORDER_HEAD ORDER_HEAD {
        get {
            return this.oRDER_HEADField;
        }
        set {
            this.oRDER_HEADField = value;
        }
    }
    
    public CONTRACTItemORDER_ADDRESS ORDER_ADDRESS {
        get {
            return this.oRDER_ADDRESSField;
        }
        set {
            this.oRDER_ADDRESSField = value;
        }
    }
    
    public CONTRACTItemBAPI_MDRV BAPI_MDRV {
        get {
            return this.bAPI_MDRVField;
        }
        set {
            this.bAPI_MDRVField = value;
        }
    }
    
    [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
    public CONTRACTItemItem[] BAPI_ESLL {
        get {
            return this.bAPI_ESLLField;
        }
        set {
            this.bAPI_ESLLField = value;
        }
    }
    
    public string BAPI_ESUC {
        get {
            return this.bAPI_ESUCField;
        }
        set {
            this.bAPI_ESUCField = value;
        }
    }
    
    public string BAPI_EKKN {
        get {
            return this.bAPI_EKKNField;
        }
        set {
            this.bAPI_EKKNField = value;
        }
    }
    
    public string BAPI_ESKL {
        get {
            return this.bAPI_ESKLField;
        }
        set {
            this.bAPI_ESKLField = value;
        }
    }
    
    [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
    public CONTRACTItemItem1[] BAPI_ASMD {
        get {
            return this.bAPI_ASMDField;
        }
        set {
            this.bAPI_ASMDField = value;
        }
    }
    
    public string HEADER_TEXTS {
        get {
            return this.hEADER_TEXTSField;
        }
        set {
            this.hEADER_TEXTSField = value;
        }
    }
    
    public CONTRACTItemITEMS ITEMS {
        get {
            return this.iTEMSField;
        }
        set {
            this.iTEMSField = value;
        }
    }
    
    public string ITEM_TEXTS {
        get {
            return this.iTEM_TEXTSField;
        }
        set {
            this.iTEM_TEXTSField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
    public CONTRACTItemItem2[] SERVICES_TEXTS {
        get {
            return this.sERVICES_TEXTSField;
        }
        set {
            this.sERVICES_TEXTSField = value;
        }
    }
    
    [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
    public CONTRACTItemItem3[] SERVMAST_TEXTS {
        get {
            return this.sERVMAST_TEXTSField;
        }
        set {
            this.sERVMAST_TEXTSField = value;
        }
    }
    
    public string PMORDER_HEAD {
        get {
            return this.pMORDER_HEADField;
        }
        set {
            this.pMORDER_HEADField = value;
        }
    }
    
    public string PMORDER_ACTIVITY {
        get {
            return this.pMORDER_ACTIVITYField;
        }
        set {
            this.pMORDER_ACTIVITYField = value;
        }
    }
    
    public string PMORDER_PARTNERS {
        get {
            return this.pMORDER_PARTNERSField;
        }
        set {
            this.pMORDER_PARTNERSField = value;
        }
    }
    
    public string PMORDER_HEAD_TEXTS {
        get {
            return this.pMORDER_HEAD_TEXTSField;
        }
        set {
            this.pMORDER_HEAD_TEXTSField = value;
        }
    }
    
    public string PMORDER_ACT_TEXTS {
        get {
            return this.pMORDER_ACT_TEXTSField;
        }
        set {
            this.pMORDER_ACT_TEXTSField = value;
        }
    }

    public string PMORDER_FUNCTLOC {
        get {
            return this.pMORDER_FUNCTLOCField;
        }
        set {
            this.pMORDER_FUNCTLOCField = value;
        }
    }
    
    public CONTRACTItemEXTENSIONDATA EXTENSIONDATA {
        get {
            return this.eXTENSIONDATAField;
        }
        set {
            this.eXTENSIONDATAField = value;
        }
    }
}
