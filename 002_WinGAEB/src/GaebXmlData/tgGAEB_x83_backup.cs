namespace GaebXmlData {
using System.Xml.Serialization;
using System.ComponentModel;


[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4016")]
[EditorBrowsable(EditorBrowsableState.Never)]
public class tgGAEB_x83_backup {
    
    private tgGAEBInfo gAEBInfoField;
    
    private tgPrjInfo prjInfoField;
    
    private tgAward awardField;
    
    private tgAddText[] addTextField;

    private SignatureType[] signatureField;

    private string spaceField;

    public static implicit operator tgGAEB(tgGAEB_x83_backup gaeb) {
        return new tgGAEB() {GAEBInfo = gaeb.GAEBInfo, PrjInfo = gaeb.PrjInfo, Award = gaeb.Award, AddText = gaeb.AddText, Signature = gaeb.Signature, space = gaeb.space};
    }

        public void CleanBeforeSave()
        {
            if (Award != null) Award.CleanBeforeSave();
        }

        public tgGAEBInfo GAEBInfo {
        get {
            return this.gAEBInfoField;
        }
        set {
            this.gAEBInfoField = value;
        }
    }
    
    public tgPrjInfo PrjInfo {
        get {
            return this.prjInfoField;
        }
        set {
            this.prjInfoField = value;
        }
    }
    
    public tgAward Award {
        get {
            return this.awardField;
        }
        set {
            this.awardField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("AddText")]
    public tgAddText[] AddText {
        get {
            return this.addTextField;
        }
        set {
            this.addTextField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("Signature", Namespace="http://www.w3.org/2000/09/xmldsig#", IsNullable=false)]
    public SignatureType[] Signature {
        get {
            return this.signatureField;
        }
        set {
            this.signatureField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.w3.org/XML/1998/namespace")]
    public string space {
        get {
            return this.spaceField;
        }
        set {
            this.spaceField = value;
        }
    }
    
        public virtual string Serialize() {
            try
            {
                //--get XML from object-----------------------------------
                XmlSerializer xmlser = new XmlSerializer(this.GetType());
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                xmlser.Serialize(ms, this);
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                System.IO.StreamReader rd = new System.IO.StreamReader(ms);
                return rd.ReadToEnd();
            }
            catch (System.Exception ex)
            {
                WinGAEB.WinGAEBGlobals.FileLog.LogException(WinGAEB.Tools.LogLevel.Error, "tgGAEB_x83_backup::Serialize()", ex);
            }
            return ("");
        }
        
        public static bool Deserialize(string xml, out tgGAEB_x83_backup obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                System.IO.StringReader st = new System.IO.StringReader(xml);
                System.Xml.XmlTextReader xtr = new System.Xml.XmlTextReader(st);
                xtr.XmlResolver = null;
                XmlSerializer serializer = new XmlSerializer(typeof(tgGAEB_x83_backup));
                obj = (tgGAEB_x83_backup)(serializer.Deserialize(xtr));
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public virtual bool SaveToFile(string fileName, out System.Exception exception) {
            exception = null;
            try {
                string xml = this.Serialize();
                if (xml.Length == 0) throw new System.InvalidOperationException("tgGAEB_x83_backup::Serialize() returned no data.");
                System.IO.FileInfo xmlFile = new System.IO.FileInfo(fileName);
                System.IO.StreamWriter sw = xmlFile.CreateText();
                sw.WriteLine(xml);
                sw.Close();
                return true;
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
        
        public static bool LoadFromFile(string fileName, out tgGAEB_x83_backup obj, out System.Exception exception) {
            exception = null;
            obj = null;
            try {
                System.IO.FileStream xmlFile = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.IO.StreamReader sr = new System.IO.StreamReader(xmlFile);
                string xml=sr.ReadToEnd();
                sr.Close();
                xmlFile.Close();
                
                return Deserialize(xml, out obj, out exception);
            }
            catch (System.Exception ex) {
                exception = ex;
                return false;
            }
        }
    }
}
