using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using WinGAEB;
using WinGAEB.Tools;

namespace GaebXmlData
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class tgRefItem : IXml2Markup
    {
        public List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            List<MarkupElement> result = new List<MarkupElement>();
            try
            {
                MarkupElement spanElement = MarkupElement.Span(IDRef);
                result.Add(spanElement);
            }
            catch (Exception ex)
            {
                WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgRefItem::MarkupElements()", ex);
            }
            return result;
        }

        private string iDRefField;

        private bool iDIsOZField;

        private string refOZField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "IDREF")]
        public string IDRef
        {
            get
            {
                return this.iDRefField;
            }
            set
            {
                this.iDRefField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IDIsOZ
        {
            get
            {
                return this.iDIsOZField;
            }
            set
            {
                this.iDIsOZField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string RefOZ
        {
            get
            {
                return this.refOZField;
            }
            set
            {
                this.refOZField = value;
            }
        }

        public tgRefItem()
        {
            this.iDRefField = null;
            this.refOZField = null;
            this.iDIsOZField = false;
        }

        public tgRefItem(tgRefItem src) : this()
        {
            if (src != null)
            {
                this.iDRefField = src.iDRefField;
                this.iDIsOZField = src.iDIsOZField;
                this.refOZField = src.refOZField;
            }
        }

        public tgRefItem(string reference, bool idIsOz) : this()
        {
            if (idIsOz)
            {
                this.refOZField = reference;
                IDIsOZ = true;
            }
            else
            {
                this.iDRefField = reference;
                IDIsOZ = false;
            }
        }
    }
}
