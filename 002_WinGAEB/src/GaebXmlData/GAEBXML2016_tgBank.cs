using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.DataObjects;
using WinGAEB.LoadStatistics;

namespace GaebXmlData
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3056.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public class tgBank : IXml2Markup
    {
        private string lblBankField;

        private string bRNoField;

        private string acctNoField;

        /// <remarks/>
        public tgBank()
        {
            this.lblBankField = null;
            this.bRNoField = null;
            this.acctNoField = null;
        }

        public tgBank(tgBank src)
          : this()
        {
            if (src.lblBankField != null)
                this.lblBankField = src.lblBankField;
            if (src.bRNoField != null)
                this.bRNoField = src.bRNoField;
            if (src.acctNoField != null)
                this.acctNoField = src.acctNoField;
        }

        public List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            List<MarkupElement> result = new List<MarkupElement>();
            return result;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string LblBank
        {
            get
            {
                return this.lblBankField;
            }
            set
            {
                this.lblBankField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string BRNo
        {
            get
            {
                return this.bRNoField;
            }
            set
            {
                this.bRNoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string AcctNo
        {
            get
            {
                return this.acctNoField;
            }
            set
            {
                this.acctNoField = value;
            }
        }
    }
}
