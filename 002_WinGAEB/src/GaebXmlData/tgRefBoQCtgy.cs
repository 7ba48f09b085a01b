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
    public class tgRefBoQCtgy : IXml2Markup
    {
        private string iDRefField;

        public tgRefBoQCtgy()
        {
            this.iDRefField = null;
        }

        public tgRefBoQCtgy(tgRefBoQCtgy src)
        {
            if (src.iDRefField != null)
            {
                this.iDRefField = src.iDRefField;
            }
        }

        public List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            List<MarkupElement> result = new List<MarkupElement>();
            try
                {
                    string sRef = null;
                    string sOz = null;
                    string sText = null;
                    if (parentInfo.RefIDPositionOZs.TryGetValue(iDRefField, out sOz) && parentInfo.RefIDPositionShortTexts.TryGetValue(iDRefField, out sText))
                    {
                        sRef = "Los " + sOz + ": " + sText;
                    }
                    else
                    {
                        sRef = iDRefField;
                    }
                    MarkupElement spanElement = MarkupElement.Span(sRef);
                    result.Add(spanElement);
                }
                catch (Exception ex)
                {
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Error, "tgRefBoQCtgy::MarkupElements()", ex);
                }
            return result;
        }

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
    }
}
